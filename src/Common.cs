/// <summary>
/// Static helpers and shared constants for the menus: difficulty names, current date and time
/// strings, comma-grouped prices and numbers, race time formatting, lenient number parsing and EZ
/// GUI label setting. The label helpers prefix text with the colour tags declared here, one per
/// button state, so every label set through them shows the same three colours.
/// </summary>
[System.Serializable]
public class Common : UnityEngine.MonoBehaviour {
	//constructor
	public Common()
	{
	}
	
	//CONSTANTEN
	[System.NonSerialized]
	public static float DEFAULT_MENU_ALPHA = 0.73f;
	[System.NonSerialized]
	public static float DEFAULT_END_GAME_ALPHA = 0.8f;
	[System.NonSerialized]
	public static float DEFAULT_INTRO_ALPHA = 0.6f;
	/// <summary>
	/// Colour tags put in front of label text; the helpers below use normal, over and active for
	/// states 0, 1 and 2.
	/// </summary>
	[System.NonSerialized]
	public static string COLOR_NORMAL = "[#699dff]";
	[System.NonSerialized]
	public static string COLOR_OVER = "[#ffffff]";
	[System.NonSerialized]
	public static string COLOR_ACTIVE = "[#ffa809]";
	[System.NonSerialized]
	public static string NL = "\n";
	[System.NonSerialized]
	public static string IS_THE_FOX = " is now the Fox.";
	[System.NonSerialized]
	public static float WEAPON_PICKUP_MSG_TIME = 2f;
	[System.NonSerialized]
	public static float MINIMUM_FOX_TIME_UNTIL_REFOX = 4f;
	[System.NonSerialized]
	public static string SPLIT_TOKEN = "#";
	[System.NonSerialized]
	public static string DETAIL_LOW = "Low";
	[System.NonSerialized]
	public static string DETAIL_MEDIUM = "Medium";
	[System.NonSerialized]
	public static string DETAIL_HIGH = "High";
	[System.NonSerialized]
	public static float STEERING_FORCE_DEFAULT = 8f;
	[System.NonSerialized]
	public static float CENTER_FORCE_DEFAULT = 0.87f;
	[System.NonSerialized]
	public static float BRAKE_FORCE_DEFAULT = 0.3f;
	[System.NonSerialized]
	public static string keyPlayerPrefsLastCarSelected = "LastSelectedCar";
	[System.NonSerialized]
	public static string keyPlayerPrefsCarLockConfig = "CarLockConfig";
	[System.NonSerialized]
	public static string SALT = "SALT_PLACEHOLDER";
	[System.NonSerialized]
	public static string PREFS_SPECIAL_CAR = "SPECIAL_CAR";
	[System.NonSerialized]
	public static int DIFFICULTY_SIZE = 4;
	
	/// <summary>
	/// Any value other than the four listed gives an empty string.
	/// </summary>
	public static string GetDifficultyString ( Difficulty difficulty  ) {
		string diffStr = string.Empty ;
		if ((difficulty) == Difficulty.EASY)
		{
			diffStr = "Easy";
		}
		else
		{
			if ((difficulty) == Difficulty.MEDIUM)
			{
				diffStr = "Normal";
			}
			else
			{
				if ((difficulty) == Difficulty.HARD)
				{
					diffStr = "Hard";
				}
				else
				{
					if ((difficulty) == Difficulty.ULTRA)
					{
						diffStr = "Insane";
					}
				}
			}
		}
	
		return diffStr ;
	}
	
	public static string Date_GetTime (  ) {
		// hh is the 12-hour clock with no AM or PM marker.
		return System.DateTime.Now.ToString ( "hh:mm:ss" ) ;
	}
	
	
	public static string Date_GetDate (  ) {
		// The slash is replaced by the current culture's date separator.
		return System.DateTime.Now.ToString ( "MM/dd/yyyy" ) ;
	}
	
	
	public static string Date_GetMonth (  ) {
		return "" + System.DateTime.Now.Month;
	}
	
	
	public static string Date_GetYear (  ) {
		return "" + System.DateTime.Now.Year;
	}
	
	
	public static string Date_GetDay (  ) {
		return "" + System.DateTime.Now.Day;
	}
	
	
	public static string Date_GetDateTimeCombined (  ) {
		return Date_GetDate () + " " + Date_GetTime ();
	}
	
	
	public static string FormatPrice ( int price  ) {
		// "#,0" groups digits by the current culture, and replacing periods with commas makes
		// 1234567 read $1,234,567 even where the culture groups with periods.
		return ("$" + price.ToString("#,0")).Replace ( ".", "," ) ;
	}
	
	
	public static string FormatPrice ( long price  ) {
		return ("$" + price.ToString("#,0")).Replace ( ".", "," );
	}
	
	public static string FormatNumberLong ( long number  ) {
		return number.ToString("#,0").Replace ( ".", "," );
	}
	
	public static string GetTimeStringFormatted ( float time  ) {
		return GetTimeFormatted ( time ) ;
	}
	
	
	public static string GetTimeFormatted ( float time  ) {
		// Below a minute the result is seconds and milliseconds, so 5.25 gives 5:250. From a
		// minute on it is minutes, two-digit seconds and milliseconds, so 75.5 gives 1:15:500.
		// Minutes is the 0 to 59 part, so whole hours do not appear.
		System.TimeSpan span = System.TimeSpan.FromSeconds ( time );
		string s = string.Empty ;
		if ((time) < 60f)
		{
			s = string.Format ( "{0:D1}:{1:D3}", span.Seconds , span.Milliseconds ) ;
		}
		else
		{
			s = string.Format ( "{0:D0}:{1:D2}:{2:D3}", span.Minutes , span.Seconds , span.Milliseconds ) ;
		}
	
		return s ;
	}
	
	
	public static string GetTimeFormattedFixedFragments ( float time  ) {
		System.TimeSpan span = System.TimeSpan.FromSeconds ( time );
		string s = string.Empty ;
		// Minutes and seconds always have two digits, so 5.25 gives 00:05:250.
		s = string.Format ( "{0:D2}:{1:D2}:{2:D3}", span.Minutes , span.Seconds , span.Milliseconds ) ;
		
		return s ;
	}
	
	public static int ParseInt ( string value  ) {
		int returnValue = default ( int ) ;
		try
		{
			// Commas become periods and parsing uses the invariant culture. A FormatException is
			// logged and 0 is returned, while other exceptions, such as overflow or a null string,
			// reach the caller.
			returnValue = System.Int32.Parse ( value.Replace ( ",", "." ) , System.Globalization.CultureInfo.InvariantCulture ) ;
		}
		catch ( System.FormatException e  )
		{
			UnityEngine.Debug.LogError ( "ParseInt: Format Exception: input: " + value + " Exception: " + e ) ;
		}
		return returnValue ;
	}
	
	public static long ParseLong ( string value  ) {
		// There is no exception handling here: format, overflow and null errors reach the caller.
		return System.Int64.Parse ( value.Replace ( ",", "." ) , System.Globalization.CultureInfo.InvariantCulture ) ;
	}
	
	public static float ParseFloat ( string value  ) {
		float returnValue = default ( float ) ;
		try
		{
			// A decimal comma is accepted, so "1,5" parses as 1.5; on a format failure the method
			// logs and returns 0.
			returnValue = System.Single.Parse ( value.Replace ( ",", "." ) , System.Globalization.CultureInfo.InvariantCulture ) ;
		}
		catch ( System.FormatException e  )
		{
			UnityEngine.Debug.LogError ( "ParseFloat: Format Exception: input: " + value + " Exception: " + e ) ;
		}
		// Values above 99999 are only logged and are still returned.
		if ((returnValue) > 99999)
		{
			UnityEngine.Debug.LogError ( "Float Parser Error! input value:" + value + " output:" + returnValue ) ;
		}
		return returnValue ;
	}
	
	public static void SetButtonText ( UIButton button , string value  ) {
		// A null button is logged, and the next line then throws a NullReferenceException.
		if ((null == button)) UnityEngine.Debug.Log ( "Null button: " + value ) ;
		button.SetStateLabel ( 0, COLOR_NORMAL + value ) ;
		button.SetStateLabel ( 1, COLOR_OVER + value ) ;
		button.SetStateLabel ( 2, COLOR_ACTIVE + value ) ;
		// The visible text is set straight to the normal-state label and the mesh is rebuilt, so
		// the change shows at once.
		button.spriteText.Text = COLOR_NORMAL + value;
		button.spriteText.UpdateMesh () ;
	}
	
	
	public static void SetListItemText ( UIListItem listItem , string value  ) {
		listItem.SetStateLabel ( 0, COLOR_NORMAL + value ) ;
		listItem.SetStateLabel ( 1, COLOR_OVER + value ) ;
		listItem.SetStateLabel ( 2, COLOR_ACTIVE + value ) ;
		listItem.spriteText.Text = COLOR_NORMAL + value;
		listItem.spriteText.UpdateMesh () ;
	}
	
	
	public static void SetSpriteText ( SpriteText sprite , string value  ) {
		sprite.Text = COLOR_NORMAL + value;
		sprite.UpdateMesh () ;
	}
	
	public virtual void Main () {
	}
	
}
