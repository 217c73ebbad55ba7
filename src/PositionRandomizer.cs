/*
 * At start, moves this object to a random x between 24.5 and 33.9 and keeps its y and z.
 */
using UnityEngine;

[System.Serializable]
public class PositionRandomizer : MonoBehaviour {

    public PositionRandomizer() {
    }

    public  void  Start () {
        float newPositionX  = Random.Range( 24.5f, 33.9f );
        Vector3 newPosition = transform.position;
                newPosition.x = newPositionX;
        transform.position = newPosition;
	}
}
