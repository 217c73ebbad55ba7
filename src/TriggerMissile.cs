/*
 * Makes the given car fire one missile the first time any collider enters this trigger. The target
 * is picked at random from target2.
 */
using UnityEngine;

[System.Serializable]
public class TriggerMissile : MonoBehaviour {

    public  Car         car;
    public  GameObject[]        target;
    public  GameObject[]        target2;
                   
    private bool                missileFired;

    public TriggerMissile() {
    }

    public  void  OnTriggerEnter( Collider other ) {

        if( !missileFired ) {
            // The integer Random.Range excludes its upper bound, so every element of target2 can
            // be chosen with equal chance.
            car.DoFireMissile( target2[Random.Range( 0, target2.Length )] );
            missileFired = true;
        }
	}
}
