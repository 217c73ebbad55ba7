/// <summary>
/// Spins the object about its local up axis at 120 degrees per second, one full turn every three
/// seconds.
/// </summary>
[System.Serializable]
public class Coin : UnityEngine.MonoBehaviour {
	UnityEngine.Transform myTransform ;
	
	public Coin()
	{
	}
	
	public virtual void Awake ()
	{
		myTransform = transform;
	}
	
	public virtual void Update ()
	{
	myTransform.Rotate(UnityEngine.Vector3.up * UnityEngine.Time.deltaTime * 120.0f);
	}
	
	public virtual void Main () {
	}
	
}
