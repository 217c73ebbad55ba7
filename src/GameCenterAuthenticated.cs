/// <summary>
/// Holds an inspector-assigned login menu object and has no behaviour of its own.
/// </summary>
[System.Serializable]
public class GameCenterAuthenticated : UnityEngine.MonoBehaviour {
	public UnityEngine.GameObject menuItemLogin;
	
	public GameCenterAuthenticated()
	{
	}

    public virtual void Main()
    {
    }
}
