// Stands in for the standard image effect ColorCorrectionCurves on a camera; the game only turns it
// on and off, and nothing is drawn.
using UnityEngine;

public class ColorCorrectionCurves : MonoBehaviour
{
}
