// Stands in for the standard image effect BlurEffect on a camera; the game only turns it on and
// off, and nothing is drawn.
using UnityEngine;

public class BlurEffect : MonoBehaviour
{
}
