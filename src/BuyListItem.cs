/*
 * Puts a difficulty string on the sprite text and then updates the text's mesh.
 */
using System;
using UnityEngine;

[Serializable]
public class BuyListItem : MonoBehaviour
{
	public SpriteText difficultyText;

	public virtual void SetDifficulty(string value)
	{
		difficultyText.Text = value;
		difficultyText.UpdateMesh();
	}
}
