/*
 * Fills one entry of a track list: track number and name, best race and lap times for a chosen
 * difficulty, the cash button label, and one highlighted icon out of a set. Start hides all icons
 * until EnableIcon picks one.
 */
using System;
using UnityEngine;

[Serializable]
public class TrackListItem : MonoBehaviour
{
	public GameObject[] icons = null;
	public SpriteText bestLap = null;
	public SpriteText bestRace = null;
	public SpriteText trackName = null;
	public SpriteText trackNumber = null;
	public UIButton cashButton = null;

	public virtual void Start()
	{
		this.DisableIcons();
	}

	public virtual void EnableIcon(Icons icon)
	{
		int index = 0;
		GameObject[] allIcons = this.icons;
		for (int iconCount = allIcons.Length; index < iconCount; ++index)
		{
			allIcons[index].active = false;
		}
		// The Icons value is used as the array index, so the enum order must match the icons
		// array. All icons are switched off first, so only one stays shown.
		this.icons[(int)icon].active = true;
	}

	public virtual void DisableIcons()
	{
		int index = 0;
		GameObject[] allIcons = this.icons;
		for (int iconCount = allIcons.Length; index < iconCount; ++index)
		{
			allIcons[index].active = false;
		}
	}

	public virtual void SetBestRaceText(string value)
	{
		// A missing text field is skipped here. SetTrackName, SetTrackNumber and SetCashButtonText
		// assume their fields are assigned.
		if (null == this.bestRace)
			return;
		this.bestRace.Text = value;
		this.bestRace.UpdateMesh();
	}

	public virtual void SetLapText(string value)
	{
		if (null == this.bestLap)
			return;
		this.bestLap.Text = value;
		this.bestLap.UpdateMesh();
	}

	public virtual void SetBestTimes(Track track, Difficulty diff)
	{
		// Both time arrays are indexed by the Difficulty value, and each line starts with the
		// normal color code.
		this.SetBestRaceText(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Common.COLOR_NORMAL, "Best Race: "), Common.GetTimeFormattedFixedFragments(track.bestRaceTime[(int)diff])));
		this.SetLapText(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Common.COLOR_NORMAL, "Best Lap: "), Common.GetTimeStringFormatted(track.bestLapTime[(int)diff])));
	}

	public virtual void SetTrackName(string value)
	{
		this.trackName.Text = value;
		this.trackName.UpdateMesh();
	}

	public virtual void SetTrackNumber(int value)
	{
		// A value of 3 shows as "3.".
		this.trackNumber.Text = Boo.Lang.Runtime.RuntimeServices.op_Addition(value, ".");
		this.trackNumber.UpdateMesh();
	}

	public virtual void SetCashButtonText(string value)
	{
		// States 0, 1 and 2 get the normal, over and active color prefixes. The button's own text
		// gets the bare value.
		this.cashButton.SetStateLabel(0, Boo.Lang.Runtime.RuntimeServices.op_Addition(Common.COLOR_NORMAL, value));
		this.cashButton.SetStateLabel(1, Boo.Lang.Runtime.RuntimeServices.op_Addition(Common.COLOR_OVER, value));
		this.cashButton.SetStateLabel(2, Boo.Lang.Runtime.RuntimeServices.op_Addition(Common.COLOR_ACTIVE, value));
		this.cashButton.spriteText.Text = value;
		this.cashButton.spriteText.UpdateMesh();
	}

	public virtual void Main()
	{
	}

}
