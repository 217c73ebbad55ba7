/*
 * Builds wheel sets from prefab arrays assigned in the inspector, with a left and a right prefab
 * per choice and a matching size. The three arrays are read with the same index, so they must
 * share length and order. Callers reach the single scene instance through GetInstance.
 */
using UnityEngine;

[System.Serializable]
public class WheelsManager : MonoBehaviour
{
	static WheelsManager instance;
	public GameObject[] wheelPrefabsLeft;
	public GameObject[] wheelPrefabsRight;
	public float[] wheelPrefabsSize;
	
	public virtual GameObject[] GetWheelSet(int index)
	{
		// Slots alternate left, right, left, right. All four clones start at the origin with no
		// rotation, so the caller must place them.
		GameObject[] wheels = new GameObject[4];
		
		//get wheels from prefabs
		wheels[0] = (GameObject)Instantiate (wheelPrefabsLeft[index], Vector3.zero, Quaternion.identity);
		wheels[1] = (GameObject)Instantiate (wheelPrefabsRight[index], Vector3.zero, Quaternion.identity);
		wheels[2] = (GameObject)Instantiate (wheelPrefabsLeft[index], Vector3.zero, Quaternion.identity);
		wheels[3] = (GameObject)Instantiate (wheelPrefabsRight[index], Vector3.zero, Quaternion.identity);

		return wheels;
	}
	
	public virtual float GetWheelSize(int index)
	{
		return wheelPrefabsSize[index];
	}
	
	public virtual int GetWheelsArrayLength()
	{
		// Only the left array is counted, and the right and size arrays are expected to match it.
		return wheelPrefabsLeft.Length;
	}
	
    //
    // Static functions
    //

    public static WheelsManager GetInstance () {
        if ( null == instance ) {
            instance = FindObjectOfType( typeof(WheelsManager) ) as WheelsManager;
            if ( null == instance ) Debug.Log( "Could not locate " +
                "a WheelsManager object. " +
                "You have to have exactly one instance in the scene."
            );
        }
        return instance;
    }

    public virtual void OnApplicationQuit () {
        instance = null;
    }
    public virtual void Main () {
    }
}
