/*
 * The HUD's weapon inventory: how many missiles and mines the player's car carries.
 */
using UnityEngine;

[System.Serializable]
public class AmmoDisplayManager : MonoBehaviour {
	
	public SpriteText missilesText;
	public SpriteText minesText;

	public virtual void  SetMissiles ( int value  ){
		missilesText.Text = value.ToString();
		missilesText.UpdateMesh();
	}


	public virtual void  SetMines ( int value  ){
		minesText.Text = value.ToString();
		minesText.UpdateMesh();
	}


	public virtual void  ToggleDisplay ( bool value  ){
		missilesText.gameObject.active = value;
		minesText.gameObject.active = value;
	}
}
