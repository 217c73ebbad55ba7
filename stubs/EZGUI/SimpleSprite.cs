// Stands in for EZ GUI's SimpleSprite: a plain sprite (a picture in the menus); nothing is drawn.
using UnityEngine;

public class SimpleSprite : MonoBehaviour
{
}
