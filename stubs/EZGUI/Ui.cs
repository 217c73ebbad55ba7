// Host side of the EZ GUI stand-in (only the start and the tests call it): the player's taps,
// slides and typing on the menu controls, and what the shown panels hold, as lines of text.
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityHost;

namespace EZGUIHost
{
	public static class Ui
	{
		// A tap on a shown UIButton, UIBtnChangePanel, UIListItem or UIListItemContainer; false when
		// the control is hidden, is none of these or the UIManager's input is locked.
		public static bool Tap(GameObject control)
		{
			if (!Usable(control))
				return false;
			UIButton button = (UIButton)control.GetComponent(typeof(UIButton));
			if (button != null)
			{
				button.Tapped();
				return true;
			}
			UIListItemContainer container = (UIListItemContainer)control.GetComponent(typeof(UIListItemContainer));
			if (container == null)
				return false;
			UIScrollList.Select(container);
			return true;
		}

		// The player moves the slider to value (0..1): it calls its method.
		public static bool Slide(UISlider slider, float value)
		{
			if (!Usable(slider.gameObject))
				return false;
			slider.Slid(value);
			return true;
		}

		public static bool Type(UITextField field, string text)
		{
			if (!Usable(field.gameObject))
				return false;
			field.Text = text;
			return true;
		}

		// Panels now shown: brought in and not dismissed.
		public static IEnumerable<UIPanel> ShownPanels
		{
			get
			{
				foreach (GameObject go in Engine.AllObjects)
				{
					UIPanel panel = (UIPanel)go.GetComponent(typeof(UIPanel));
					if (panel != null && IsShown(go))
						yield return panel;
				}
			}
		}

		// The shown controls of a panel in hierarchy order: buttons, list items, sliders, text fields.
		public static IEnumerable<GameObject> Controls(UIPanel panel)
		{
			foreach (GameObject go in Shown(panel.transform))
				if (IsControl(go))
					yield return go;
		}

		// What the player reads on a control: its text without colour tags, else its name.
		public static string Label(GameObject control)
		{
			string text = null;
			UIButton button = (UIButton)control.GetComponent(typeof(UIButton));
			UIListItemContainer container = (UIListItemContainer)control.GetComponent(typeof(UIListItemContainer));
			SpriteText sprite = (SpriteText)control.GetComponent(typeof(SpriteText));
			if (button != null)
				text = button.Text;
			else if (container != null)
				text = container.Text;
			else if (sprite != null)
				text = sprite.Text;
			text = Plain(text);
			string label = text.Length > 0 ? text : control.name;
			string context = button != null ? Context(control.transform) : "";
			return context.Length > 0 && context != label ? label + " (" + context + ")" : label;
		}

		// A button of a list item (a store product, a track row) is told apart by the item: the
		// container's text, else the first text of the item that is no button's.
		static string Context(Transform t)
		{
			Transform item = ListItem(t);
			if (item == null)
				return "";
			UIListItemContainer container = (UIListItemContainer)item.GetComponent(typeof(UIListItemContainer));
			if (container != null && Plain(container.Text).Length > 0)
				return Plain(container.Text);
			foreach (GameObject go in Shown(item))
			{
				SpriteText sprite = (SpriteText)go.GetComponent(typeof(SpriteText));
				if (sprite != null && go.GetComponent(typeof(UIButton)) == null && Plain(sprite.Text).Length > 0)
					return Plain(sprite.Text);
			}
			return "";
		}

		// The list item that is or holds t, else null.
		static Transform ListItem(Transform t)
		{
			for (; t != null; t = t.parent)
				if (t.GetComponent(typeof(UIListItemContainer)) != null || t.GetComponent(typeof(UIListItem)) != null)
					return t;
			return null;
		}

		// One line for each shown control and text of a panel: "button Buy (Van 7)", "button On [Pole Collisions]"
		// (a label that differs from the name the control is also found by), "slider Red = 0.50",
		// "field Email: me@example.com", "text Your Coins: 20".
		public static IEnumerable<string> Describe(UIPanel panel)
		{
			HashSet<SpriteText> labels = new HashSet<SpriteText>();
			List<GameObject> shown = new List<GameObject>(Shown(panel.transform));
			foreach (GameObject go in shown)
			{
				UIButton button = (UIButton)go.GetComponent(typeof(UIButton));
				if (button != null && button.spriteText != null)
					labels.Add(button.spriteText);
			}
			foreach (GameObject go in shown)
			{
				UISlider slider = (UISlider)go.GetComponent(typeof(UISlider));
				UITextField field = (UITextField)go.GetComponent(typeof(UITextField));
				SpriteText sprite = (SpriteText)go.GetComponent(typeof(SpriteText));
				if (slider != null)
					yield return "slider " + go.name + " = " + slider.Value.ToString("0.00", CultureInfo.InvariantCulture);
				else if (field != null)
					yield return "field " + go.name + ": " + field.Text;
				else if (go.GetComponent(typeof(UIButton)) != null)
					yield return "button " + Label(go) + (Label(go) == go.name || ListItem(go.transform) != null ? "" : " [" + go.name + "]");
				else if (sprite != null && !labels.Contains(sprite) && Plain(sprite.Text).Length > 0)
					yield return "text " + Plain(sprite.Text);
			}
		}

		internal static bool IsShown(GameObject go)
		{
			for (Transform t = go.transform; t != null; t = t.parent)
				if (!Visible(t))
					return false;
			return true;
		}

		// Active and not parked off the screen: the game hides some controls (the store's hook and
		// buy button) by moving them 500 or more to the side.
		static bool Visible(Transform t)
		{
			return t.gameObject.activeSelf && Mathf.Abs(t.localPosition.x) < 500;
		}

		static bool Usable(GameObject control)
		{
			return control != null && IsShown(control) && !UIManager.InputLocked;
		}

		static bool IsControl(GameObject go)
		{
			return go.GetComponent(typeof(UIButton)) != null || go.GetComponent(typeof(UIListItemContainer)) != null
				|| go.GetComponent(typeof(UISlider)) != null || go.GetComponent(typeof(UITextField)) != null;
		}

		static IEnumerable<GameObject> Shown(Transform root)
		{
			if (!Visible(root))
				yield break;
			yield return root.gameObject;
			foreach (Transform child in root)
				foreach (GameObject go in Shown(child))
					yield return go;
		}

		static string Plain(string text)
		{
			if (text == null)
				return "";
			return Regex.Replace(text, @"\[#[0-9A-Fa-f]{6,8}\]", "").Replace("\n", " | ").Trim();
		}
	}
}
