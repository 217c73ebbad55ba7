/// <summary>
/// Drives the widgets of the sprint race menu: the cash and win-ranking texts, a list of track
/// items, the current cup and difficulty labels with their arrows, and a locked icon. Callers push
/// values in through the text setters, which assign the text and rebuild the mesh. SetupArrows and
/// SetupDifficultyArrows decide which arrows are visible from the current selection. The TrackItem
/// calls forward to the TrackListItem at a given index. GetInstance finds one instance in the scene
/// and caches it; OnApplicationQuit clears the cache.
/// </summary>
[System.Serializable]
public class SprintMenuManager : UnityEngine.MonoBehaviour
{
	[System.NonSerialized]
	private static SprintMenuManager instance;
	
	public SpriteText sprintMenu_PlayerCash;
	public SpriteText sprintMenu_WinRanking;
	/// <summary>
	/// The TrackItem methods index this array directly, so index must be below its length.
	/// </summary>
	public TrackListItem[] sprintMenu_TrackListItem;
	
	public SpriteText sprintMenu_CurrentCup;
	/// <summary>
	/// Holds two objects per side: entries 0 and 1 form the left arrow and 2 and 3 the right, so at
	/// least four are needed.
	/// </summary>
	public UnityEngine.GameObject[] sprintMenu_CupArrows;
	
	public SpriteText sprintMenu_Difficulty;
	/// <summary>
	/// Same layout as the cup arrows: 0 and 1 are the left arrow, 2 and 3 the right.
	/// </summary>
	public UnityEngine.GameObject[] sprintMenu_DifficultyArrows;
	
	public UnityEngine.GameObject sprintMenu_LockedIcon;
	
	public virtual void  SetupDifficultyArrows( Difficulty difficulty  , bool showNextButton )
	{
		// EASY hides the left arrow and ULTRA hides the right arrow, whatever showNextButton says.
		// For any other difficulty the left arrow shows and the right one follows showNextButton.
		if( difficulty == Difficulty.EASY )
		{
			ToggleLeftDifficultyArrow(false);
			ToggleRightDifficultyArrow(showNextButton);
		}
		else if( difficulty == Difficulty.ULTRA )
		{
			ToggleLeftDifficultyArrow(true);
			ToggleRightDifficultyArrow(false);
		}
		else
		{
			ToggleLeftDifficultyArrow(true);
			ToggleRightDifficultyArrow(showNextButton);
		}
		
	}
	
	
	public virtual void  ToggleAllTrackListItems( bool value  )
	{
		for( int i = 0; i < UnityScript.Lang.Extensions.get_length(sprintMenu_TrackListItem); i++ )
		{
			// SetActiveRecursively also switches every child of the item.
			this.sprintMenu_TrackListItem[i].gameObject.SetActiveRecursively(value);
		}
	}
	
	
	public virtual void  ToggleWinRanking( bool value  )
	{
		this.sprintMenu_WinRanking.gameObject.active = value;
	}
	
	
	public virtual void  ToggleLockIcon( bool value  )
	{
		this.sprintMenu_LockedIcon.active = value;
	}
	
	
	public virtual void  TrackItemToggleIcon( int index , Icons icon  )
	{
		this.sprintMenu_TrackListItem[index].EnableIcon(icon);
	}
	
	
	public virtual void  TrackItemSetName( int index , System.String value , int trackNumber  )
	{
		this.sprintMenu_TrackListItem[index].SetTrackName(value);
		this.sprintMenu_TrackListItem[index].SetTrackNumber(trackNumber);
	}
	
	
	public virtual void  TrackItemSetBestTimes( int index , Track track  , Difficulty diff  )
	{
		this.sprintMenu_TrackListItem[index].SetBestTimes(track, diff);
	}
	
	
	public virtual void  TrackItemSetCashButton( int index , System.String value  )
	{
		this.sprintMenu_TrackListItem[index].SetCashButtonText(value);
	}
	
	
	public virtual void  SetPlayerCash( System.String value  )
	{
		this.sprintMenu_PlayerCash.Text = value;
		this.sprintMenu_PlayerCash.UpdateMesh();
	}
	
	
	public virtual void  SetWinRankingText( System.String value  )
	{
		this.sprintMenu_WinRanking.Text = value;
		this.sprintMenu_WinRanking.UpdateMesh();
	}
	
	
	public virtual void  SetupArrows( int cup , int totalCups  )
	{
		// With totalCups 3, cup 0 shows only the right arrow, cup 1 shows both, and cup 2 shows
		// only the left.
		if( 0 == cup )
		{
			ToggleLeftArrow(false);
		}
		else
		{
			ToggleLeftArrow(true);
		}
		if( cup < (totalCups-1) )
		{
			ToggleRightArrow(true);
		}
		else
		{
			ToggleRightArrow(false);
		}
	}
	
	
	public virtual void  ToggleLeftArrow( bool value  )
	{
		this.sprintMenu_CupArrows[0].active = sprintMenu_CupArrows[1].active = value;
	}
	
	
	public virtual void  ToggleRightArrow( bool value  )
	{
		this.sprintMenu_CupArrows[2].active = sprintMenu_CupArrows[3].active = value;
	}
	
	
	public virtual void  ToggleLeftDifficultyArrow( bool value  )
	{
		this.sprintMenu_DifficultyArrows[0].active = sprintMenu_DifficultyArrows[1].active = value;
	}
	
	
	public virtual void  ToggleRightDifficultyArrow( bool value  )
	{
		this.sprintMenu_DifficultyArrows[2].active = sprintMenu_DifficultyArrows[3].active = value;
	}
	
	
	public virtual void  SetDifficultyText( System.String value  )
	{
		this.sprintMenu_Difficulty.Text = value;
		this.sprintMenu_Difficulty.UpdateMesh();
	}
	
	
	public virtual void  SetRaceCupText( System.String value  )
	{
		this.sprintMenu_CurrentCup.Text = value;
		this.sprintMenu_CurrentCup.UpdateMesh();
	}
	
	
	public static  SprintMenuManager GetInstance()
	{
		if ( null == SprintMenuManager.instance  )
		{
			SprintMenuManager.instance = ( ( SprintMenuManager )( UnityEngine.Object.FindObjectOfType( typeof(SprintMenuManager ) ) ) );
			if ( null == SprintMenuManager.instance  )
			{
				UnityEngine.Debug.Log( "Could not locate a SprintMenuManager object. You have to have exactly one instance in the scene." );
			}
		}
		return SprintMenuManager.instance;
	}
	
	
	public virtual void  OnApplicationQuit()
	{
		SprintMenuManager.instance = null;
	}
}
