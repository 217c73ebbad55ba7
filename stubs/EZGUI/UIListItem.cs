// Stands in for EZ GUI's UIListItem: a button in a UIScrollList; a tap also selects it in its list
// (the UIScrollList above it), which then calls the list's method.
using UnityEngine;

public class UIListItem : UIButton, IUIListObject
{
	public object data;

	public object Data
	{
		get { return data; }
		set { data = value; }
	}

	internal override void Tapped()
	{
		base.Tapped();
		UIScrollList.Select(this);
	}
}
