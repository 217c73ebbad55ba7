/// <summary>
/// Rotates the shadow object about its local Y axis. Awake caches that object's transform, so
/// SetRotationY only works after Awake has run.
/// </summary>
[System.Serializable]
public class ShadowHelper : UnityEngine.MonoBehaviour {
	public UnityEngine.GameObject shadowProject;
	public UnityEngine.Transform shadowTransform ;
	
	//constructor
	public ShadowHelper()
	{
	}
	
	public virtual void Awake ()
	{
	  shadowTransform = shadowProject.transform;
	}
	
	public virtual void SetRotationY ( float val ) {
		UnityEngine.Vector3 temp = shadowTransform.localEulerAngles ;
		temp.y = val;
		shadowTransform.localEulerAngles  = temp ;
	}
	public virtual void Main () {
	}
	
}
