/// <summary>
/// Turns global fog off only while this object's camera renders, then restores the value captured
/// at Start.
/// </summary>
[System.Serializable]
public class DisableFog4Camera : UnityEngine.MonoBehaviour {
	bool startupFogSetting ;
	
	//constructor
	public DisableFog4Camera()
	{
	}
	
	public virtual void Start ()
	{
		startupFogSetting = UnityEngine.RenderSettings.fog;
	}
	
	public virtual void OnPreRender ()
	{
		UnityEngine.RenderSettings.fog = false;
	}
	
	public virtual void OnPostRender ()
	{
		UnityEngine.RenderSettings.fog = startupFogSetting;
	}
	
	public virtual void Main () {
	}
	
}
