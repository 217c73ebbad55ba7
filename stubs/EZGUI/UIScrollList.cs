// Stands in for EZ GUI's UIScrollList: a list of items made from prefabs as its children. Tapping
// an item makes it the SelectedItem and calls scriptWithMethodToInvoke.methodToInvoke.
using System.Collections.Generic;
using EZGUIHost;
using UnityEngine;

public class UIScrollList : MonoBehaviour
{
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";

	List<IUIListObject> items = new List<IUIListObject>();
	IUIListObject selected;

	public int Count
	{
		get { return items.Count; }
	}

	public IUIListObject SelectedItem
	{
		get { return selected; }
	}

	public IUIListObject CreateItem(GameObject prefab)
	{
		return CreateItem(prefab, null);
	}

	public IUIListObject CreateItem(GameObject prefab, string text)
	{
		GameObject go = (GameObject)Instantiate(prefab);
		go.transform.parent = transform;
		go.SetActiveRecursively(Ui.IsShown(gameObject));
		IUIListObject item = (UIListItem)go.GetComponent(typeof(UIListItem));
		if (item == null)
			item = (UIListItemContainer)go.GetComponent(typeof(UIListItemContainer));
		if (text != null)
			item.Text = text;
		items.Add(item);
		return item;
	}

	public IUIListObject GetItem(int index)
	{
		return items[index];
	}

	public void ClearList(bool destroy)
	{
		if (destroy)
			foreach (IUIListObject item in items)
				Destroy(item.gameObject);
		items.Clear();
		selected = null;
	}

	// 0 shows the top of the list, 1 its end; nothing is drawn here, so nothing scrolls.
	public void ScrollListTo(float position)
	{
	}

	internal static void Select(IUIListObject item)
	{
		for (Transform t = item.gameObject.transform.parent; t != null; t = t.parent)
		{
			UIScrollList list = (UIScrollList)t.GetComponent(typeof(UIScrollList));
			if (list != null)
			{
				list.selected = item;
				UIInvoke.Call(list.scriptWithMethodToInvoke, list.methodToInvoke);
				return;
			}
		}
	}
}
