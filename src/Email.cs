/*
 * Checks an e-mail address typed into a text field, posts it to a web endpoint, and stores it in
 * PlayerPrefs on success to unlock bonus cars. SubmitEmail either starts the SendMail coroutine or
 * shows why the address was rejected. The send button is hidden while a request runs. It comes
 * back on a network error or whenever the form is enabled again. The status object is shown on
 * submit and hidden on disable.
 */
using System;
using System.Collections;
using UnityEngine;

public class Email 
	: MonoBehaviour
{
	public UITextField textField;
	
	public GameObject unlockedText;
	public SpriteText unlockedTextString;
	
	public GameObject sendButton;
	
	void Start () {
	
	}
	
	public virtual void SubmitEmail() {
		unlockedText.SetActiveRecursively(true);
		String email = textField.Text;
		if( email != null && email.Length > 0 && email.Contains("@") && email.Contains(".") ) {
			unlockedTextString.Text = "Sending...";
			DisableSendButton();
			StartCoroutine(SendMail (email));
		} else {
			SoundManager.GetInstance().PlaySound((int)Sounds.Button_Click);
			// These checks run in turn and each overwrites the message, so the length message wins
			// when it applies. Because the first test has no five-character minimum, that message
			// appears only together with a missing @ or dot.
			if( !email.Contains ("@") )	unlockedTextString.Text = "The email is missing the @ char.";
			if( !email.Contains (".") )	unlockedTextString.Text = "The email is missing the dot char.";
			if( email.Length < 5 )	unlockedTextString.Text = "The email is too short.";
		}
		UIManager.instance.FocusObject = textField;
	}

	public virtual IEnumerator SendMail( string email ) {
		unlockedTextString.Text = string.Empty;
		
		String salt = "SALT_PLACEHOLDER";
		WWWForm form = new WWWForm();
		form.AddField( "email", email );
		// The hash is the MD5 of the salt string followed by the address, sent alongside the
		// address itself.
		form.AddField( "hash", MD5Helper.GetMd5Hash(salt + email) );
		form.AddField( "game", "RC Mini Racers" );
		form.AddField( "os", "" + SystemInfo.operatingSystem );
		form.AddField( "device", "" + SystemInfo.deviceModel );
		
		WWW w = new WWW("http://games.example/rcminiracers/mac/submitemail.php", form);
		yield return w;
		
		if( w.error != null ) {
			print( "www error: " + w.error ); 
			sendButton.SetActiveRecursively(true);
			SoundManager.GetInstance().PlaySound((int)Sounds.Button_Click);
			UIManager.instance.FocusObject = textField;
			unlockedTextString.Text = "Error: " + w.error;
		} else { 
			print( "www success: " + w.text );
			SoundManager.GetInstance().PlaySound((int)Sounds.Karate_Ya);
			unlockedTextString.Text = "Thanks. The Lord GT cars are now unlocked.";
			// Storing the address and saving PlayerPrefs at once keeps the unlock across restarts.
			PlayerPrefs.SetString(Common.PREFS_SPECIAL_CAR, email);
			PlayerPrefs.Save();
		}
	}
	
	void OnEnable() {
		unlockedTextString.Text = string.Empty;
		// The text is cleared at once, but the status object is hidden a tenth of a second later.
		Invoke ("DisableUnlockText", 0.1f);
		UIManager.instance.FocusObject = textField;
		sendButton.SetActiveRecursively(true);
	}
	
	void OnDisable() {
		unlockedText.SetActiveRecursively(false);
	}
	
	public virtual void DisableUnlockText() {
		unlockedText.SetActiveRecursively(false);
	}
	
	public virtual void DisableSendButton() {
		sendButton.SetActiveRecursively(false);
	}
}
