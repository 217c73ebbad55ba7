// Stands in for the standard script CombineChildren, which merges child meshes for drawing; there
// is no drawing here.
using UnityEngine;

public class CombineChildren : MonoBehaviour
{
}
