// Stands in for EZ GUI's UISlider: Value runs from 0 to 1 and starts at defaultValue unless set
// before. When the player moves it, scriptWithMethodToInvoke.methodToInvoke is called; setting
// Value from code calls nothing.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	public float defaultValue;

	float value;
	bool valueSet;

	public float Value
	{
		get { return value; }
		set
		{
			this.value = Mathf.Clamp01(value);
			valueSet = true;
		}
	}

	void Start()
	{
		if (!valueSet)
			Value = defaultValue;
	}

	internal void Slid(float to)
	{
		Value = to;
		UIInvoke.Call(scriptWithMethodToInvoke, methodToInvoke);
	}
}
