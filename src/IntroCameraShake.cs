/*
 * Shakes the main camera around realPosition for a short burst. The StartShake coroutine waits
 * 1.07 seconds and then sets the amount to 0.4.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class IntroCameraShake : MonoBehaviour {

	public float shake;

    public Vector3 realPosition;

    public IntroCameraShake() {
    }

    public void  Update () {

		if (shake > 0) {
            // The offset is a random point inside a sphere of radius shake. Because shake falls by
            // one unit per second, a 0.4 burst lasts about 0.4 seconds.
            Camera.main.transform.localPosition = realPosition + Random.insideUnitSphere * shake;
            shake -= Time.deltaTime;
            if (shake <= 0) Camera.main.transform.localPosition = realPosition;
        } else {
             shake = 0;
        }
    }

    public IEnumerator  StartShake () {
        yield return new WaitForSeconds( 1.07f );
		shake = 0.4f;
	}
}
