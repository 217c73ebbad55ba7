/*
 * Drives the circuit race menu's widgets through a lazily cached scene instance. It offers setters
 * for the cash, cup, difficulty and ranking texts and for each track list row, plus show and hide
 * calls for the cup and difficulty arrows and the lock icon. Callers pass a row index into
 * circuitMenu_TrackListItem and must keep it in range.
 */
using UnityEngine;
using System;

[Serializable]
public class CircuitMenuManager : MonoBehaviour
{
	public SpriteText circuitMenu_PlayerCash;
	public SpriteText circuitMenu_WinRanking;
	public TrackListItem[] circuitMenu_TrackListItem;
	public SpriteText circuitMenu_CurrentCup;
	public SpriteText circuitMenu_Difficulty;
	/// <summary>
	/// Each arrow array holds four objects: indices 0 and 1 form the left arrow and 2 and 3 the
	/// right, as the toggle methods below read them.
	/// </summary>
	public GameObject[] circuitMenu_DifficultyArrows;
	public GameObject[] circuitMenu_CupArrows;
    public GameObject circuitMenu_LockedIcon;
	[NonSerialized]
	static CircuitMenuManager instance;

	/// <summary>
	/// SetActiveRecursively makes each row's children follow the row; the ranking and lock icon
	/// toggles set only the object itself.
	/// </summary>
	public virtual void ToggleAllTrackListItems(bool value) {
		for (int i = 0; i < circuitMenu_TrackListItem.Length; i++) {
			circuitMenu_TrackListItem[i].gameObject.SetActiveRecursively(value);
		}
	}
	
	public virtual void ToggleWinRanking(bool value) {
		circuitMenu_WinRanking.gameObject.active = value;
	}
    
    public virtual void ToggleLockIcon(bool value) {
        circuitMenu_LockedIcon.active = value;
    }
	
	public virtual void TrackItemToggleIcon(int index, Icons icon) {
		circuitMenu_TrackListItem[index].EnableIcon(icon);
	}
	
	public virtual void TrackItemSetName(int index, string value, int trackNumber) {
		circuitMenu_TrackListItem[index].SetTrackName(value);
		circuitMenu_TrackListItem[index].SetTrackNumber(trackNumber);
	}
	
	public virtual void TrackItemSetBestTimes(int index, Track track, Difficulty diff) {
		circuitMenu_TrackListItem[index].SetBestTimes(track, diff);
	}
	
	public virtual void TrackItemSetCashButton(int index, string value) {
		circuitMenu_TrackListItem[index].SetCashButtonText(value);
	}
	
	public virtual void SetPlayerCash(string value) {
		circuitMenu_PlayerCash.Text = value;
		circuitMenu_PlayerCash.UpdateMesh();
	}
	
	public virtual void SetWinRankingText(string value) {
		circuitMenu_WinRanking.Text = value;
		circuitMenu_WinRanking.UpdateMesh();
	}
	
	/// <summary>
	/// cup is zero-based. With totalCups 3, cup 0 shows only the right arrow, cup 1 shows both and
	/// cup 2 shows only the left.
	/// </summary>
	public virtual void SetupArrows(int cup, int totalCups) {
		if (cup == 0)
			ToggleLeftArrow(false);
		else ToggleLeftArrow(true);
		
		if (cup < totalCups - 1)
			ToggleRightArrow(true);
		else ToggleRightArrow(false);
	}
	
	/// <summary>
	/// EASY never shows the left arrow and ULTRA never shows the right, whatever showNextButton
	/// says. Every other difficulty shows the left arrow and lets showNextButton decide the right.
	/// </summary>
	public virtual void SetupDifficultyArrows(Difficulty difficulty, bool showNextButton) {
		if (difficulty == Difficulty.EASY) {
			ToggleLeftDifficultyArrow(false);
			ToggleRightDifficultyArrow(showNextButton);
		} else if (difficulty == Difficulty.ULTRA) {
			ToggleLeftDifficultyArrow(true);
			ToggleRightDifficultyArrow(false);
		} else {
			ToggleLeftDifficultyArrow(true);
			ToggleRightDifficultyArrow(showNextButton);
		}
	}
	
	public virtual void ToggleLeftArrow(bool value) {
		// The chained assignment gives both halves of the arrow the same value.
		circuitMenu_CupArrows[0].active = circuitMenu_CupArrows[1].active = value;
	}
	
	public virtual void ToggleRightArrow(bool value) {
		circuitMenu_CupArrows[2].active = circuitMenu_CupArrows[3].active = value;
	}
	
	public virtual void ToggleLeftDifficultyArrow(bool value) {
		circuitMenu_DifficultyArrows[0].active = circuitMenu_DifficultyArrows[1].active = value;
	}
	
	public virtual void ToggleRightDifficultyArrow(bool value) {
		circuitMenu_DifficultyArrows[2].active = circuitMenu_DifficultyArrows[3].active = value;
	}
	
	public virtual void SetDifficultyText(string value) {
		circuitMenu_Difficulty.Text = value;
		circuitMenu_Difficulty.UpdateMesh();
	}
	
	public virtual void SetRaceCupText(string value) {
		circuitMenu_CurrentCup.Text = value;
		circuitMenu_CurrentCup.UpdateMesh();
	}
	
	/// <summary>
	/// Lazy lookup and cache as in the other managers; returns null with a log message when the
	/// scene has no instance.
	/// </summary>
	public static CircuitMenuManager GetInstance() {
        if (null == instance) {
            instance = (CircuitMenuManager) FindObjectOfType(typeof(CircuitMenuManager));
            if (null == instance)
                Debug.Log("Could not locate a CircuitMenuManager object. You have to have exactly one instance in the scene.");
        }
        return instance;
    }	

	public virtual void OnApplicationQuit() {
		instance = null;
	}
}
