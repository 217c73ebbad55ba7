/*
 * Shows the coin total from StoreManager on a label, rebuilt only every fifth frame, with the word
 * "coin" when the count is exactly one.
 */
using UnityEngine;

public class CoinsUpdater : MonoBehaviour {

	public SpriteText coinsText;

	public int updateCounter;

	private string temp;
	
	void Start() {

	}
	
	void Update() {
		updateCounter ++;
		if( updateCounter > 4 ) {
			if( StoreManager.GetInstance().coins == 1 )	coinsText.Text = "Your currently have " + StoreManager.GetInstance().coins + " coin.";
			else coinsText.Text = "Your currently have " + StoreManager.GetInstance().coins + " coins.";
			updateCounter = 0;
		}
	}
}
