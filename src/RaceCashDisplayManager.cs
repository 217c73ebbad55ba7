/// <summary>
/// Shows the player's cash during a race on one SpriteText, formatted by Common.FormatPrice, and
/// can hide it. GetInstance finds one instance in the scene on first call and caches it statically,
/// logging and returning null if there is none; OnApplicationQuit clears that cache.
/// </summary>
[System.Serializable]
public class RaceCashDisplayManager : UnityEngine.MonoBehaviour
{
	[System.NonSerialized]
	private static RaceCashDisplayManager instance;
	
	public SpriteText cashText;
	
	public virtual void  SetCash( int value  )
	{
		this.cashText.Text = Common.FormatPrice( value );
		// The new text is only drawn once the mesh is rebuilt, so the assignment is followed by
		// UpdateMesh.
		this.cashText.UpdateMesh();
	}
	
	
	public virtual void  ToggleDisplay( bool value  )
	{
		this.cashText.gameObject.active = value;
	}
	
	public static  RaceCashDisplayManager GetInstance()
	{
		if ( null == RaceCashDisplayManager.instance  )
		{
			RaceCashDisplayManager.instance = ( ( RaceCashDisplayManager )( UnityEngine.Object.FindObjectOfType( typeof(RaceCashDisplayManager ) ) ) );
			if ( null == RaceCashDisplayManager.instance  )
			{
				UnityEngine.Debug.Log( "Could not locate a RaceCashDisplayManager object. You have to have exactly one instance in the scene." );
			}
		}
		return RaceCashDisplayManager.instance;
	}
	
	
	public virtual void  OnApplicationQuit()
	{
		RaceCashDisplayManager.instance = null;
	}
	
	
}
