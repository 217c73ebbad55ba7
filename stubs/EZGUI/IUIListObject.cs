// Stands in for EZ GUI's IUIListObject: an item of a UIScrollList.
using UnityEngine;

public interface IUIListObject
{
	object Data { get; set; }
	string Text { get; set; }
	GameObject gameObject { get; }
}
