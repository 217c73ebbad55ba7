/// <summary>
/// A single scene plane placed at a checkpoint that fades out as the assigned car gets close.
/// SetCheckpoint copies the checkpoint's pose and resizes the plane. SetCar starts distance
/// tracking in Update, and UnsetCar stops it and moves the plane out of sight. Start must run
/// before Update or UnsetCar, because both use the cached transform.
/// </summary>
[System.Serializable]
public class CheckpointBlinkPlane : UnityEngine.MonoBehaviour {
	[System.NonSerialized]
	private static CheckpointBlinkPlane instance;
	Car car = null;
	UnityEngine.Transform carTransform = null;
	UnityEngine.Transform myTransform ;
	float distanceToCar ;
	float fadeDistance = 13f;
	float preFadeOutDistance = 5f;
	
	//constructor
	public CheckpointBlinkPlane()
	{
	}
	
	public virtual void Start ()
	{
		myTransform = transform;
	}
	
	public virtual void SetCheckpoint ( UnityEngine.Transform t , UnityEngine.Vector3 scale  ) {
		transform.position = t.position;
		UnityEngine.Vector3 temp = transform.position ;
		temp.y = transform.position.y - 1.4f;
		transform.position = temp;
		transform.rotation = t.rotation;
		UnityEngine.Vector3 newScale = scale ;
		// Width shrinks to 65% and height grows to 2.1 times, while z keeps the given value.
		newScale.x = newScale.x * 0.65f;
		newScale.y = newScale.y * 2.1f;
		transform.localScale = newScale;
	}
	
	public virtual void SetCar ( Car c , UnityEngine.Transform t  ) {
		car = c;
		carTransform = t;
	}
	
	public virtual void UnsetCar (  ) {
		carTransform = null;
		car = null;
		myTransform.position = new UnityEngine.Vector3 ( 0 , - 900 , 0 ) ;
	}
	
	public virtual void Update ()
	{
		if ( null == car )
			return ;
		distanceToCar = UnityEngine.Vector3.Distance ( myTransform.position , carTransform.position ) ;
		if ((distanceToCar) < fadeDistance + preFadeOutDistance)
		{
			// Alpha is 0 within 5 units, rises linearly over the next 13 and is 1 from 18 on; at
			// 11.5 units it is 0.5.
			float fadeAlpha = UnityEngine.Mathf.Clamp01 ( (distanceToCar - preFadeOutDistance) / fadeDistance ) ;
			UnityEngine.Color temp = renderer.material.color ;
			temp.a = fadeAlpha;
			renderer.material.color = temp;
		}
		else
		{
			UnityEngine.Color temp2 = renderer.material.color ;
			temp2.a = 1f;
			renderer.material.color = temp2;
		}
	}
	
	public static CheckpointBlinkPlane GetInstance (  ) {
		if ( null == instance )
		{
			instance = (CheckpointBlinkPlane) UnityEngine.Object.FindObjectOfType ( typeof ( CheckpointBlinkPlane ) ) ;
			if ((null == instance)) UnityEngine.Debug.Log ( "Could not locate a CheckpointBlinkPlane object. You have to have exactly one instance in the scene." ) ;
		}
		return instance ;
	}
	
	public virtual void OnApplicationQuit ()
	{
		instance = null;
	}
	
	public virtual void Main () {
	}
	
}
