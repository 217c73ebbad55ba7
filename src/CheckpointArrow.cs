/// <summary>
/// A single scene marker that hovers 2.6 units above a given checkpoint pose and is parked far
/// below the level when not in use. GetInstance finds and caches the instance lazily, and
/// OnApplicationQuit clears the cache.
/// </summary>
[System.Serializable]
public class CheckpointArrow : UnityEngine.MonoBehaviour {
	[System.NonSerialized]
	private static CheckpointArrow instance;
	
	public CheckpointArrow()
	{
	}
	
	UnityEngine.Transform myTransform ;
	
	public virtual void Start ()
	{
		transform.position = new UnityEngine.Vector3 ( 0 , - 300 , 0 ) ;
		myTransform = transform;
	}
	
	
	public virtual void SetPosition ( UnityEngine.Vector3 pos  , UnityEngine.Quaternion rot  ) {
		myTransform.position = pos + new UnityEngine.Vector3 ( 0 , 2.6f , 0 ) ;
		myTransform.rotation = rot;
	}
	
	
	public virtual void GoAway (  ) {
		myTransform.position = new UnityEngine.Vector3 ( 0 , - 900 , 0 ) ;
		myTransform.rotation = UnityEngine.Quaternion.identity;
	}
	
	
	public static CheckpointArrow GetInstance (  ) {
		if ( null == instance )
		{
			// When the scene has none, it logs and returns null, and the next call searches again.
			instance = (CheckpointArrow) UnityEngine.Object.FindObjectOfType ( typeof ( CheckpointArrow ) ) ;
			if ((null == instance)) UnityEngine.Debug.Log ( "Could not locate a CheckpointArrow object. You have to have exactly one instance in the scene." ) ;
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
