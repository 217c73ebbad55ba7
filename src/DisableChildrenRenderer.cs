/// <summary>
/// Hides the renderer of each direct child at startup; a child without a renderer throws.
/// </summary>
[System.Serializable]
public class DisableChildrenRenderer : UnityEngine.MonoBehaviour {
	
	public DisableChildrenRenderer()
	{
	}
	
	public virtual void Start ()
	{
		foreach ( UnityEngine.Transform childTransform in transform )
			childTransform.gameObject.renderer.enabled = false ;
	}
	
	public virtual void Main () {
	}
	
}
