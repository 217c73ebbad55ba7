/*
 * Declares a component with no behaviour beyond an empty constructor.
 */
using UnityEngine;

[System.Serializable]
public class LoadNextLevel : MonoBehaviour {

    public LoadNextLevel() {
    }
}
