/*
 * A serializable plain data class holding 2D min and max corners, both zero by default.
 */
using UnityEngine;

[System.Serializable]
public class Boundary {
    public  Vector2             min;
    public  Vector2             max;

    public Boundary() {
        min  = Vector2.zero;
        max  = Vector2.zero;
    }
}
