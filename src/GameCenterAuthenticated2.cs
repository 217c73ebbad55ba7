/// <summary>
/// Holds an inspector-assigned menu object and has no behaviour of its own.
/// </summary>
[System.Serializable]
public class GameCenterAuthenticated2 : UnityEngine.MonoBehaviour {
	public UnityEngine.GameObject menuItem;
	
	public GameCenterAuthenticated2()
	{
	}

    public virtual void Main()
    {
    }
}
