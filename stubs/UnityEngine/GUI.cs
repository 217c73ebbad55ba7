// Stand-in for the engine's immediate-mode GUI (UnityEngine.GUI) as OnGUI code calls it: nothing is
// drawn; each control is noted in a line for UnityHost.HostGui.Drawn, and buttons and sliders answer
// the clicks and slides the start asked for through UnityHost.HostGui.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public static class GUI
	{
		static GUI()
		{
			EngineLoop.GuiBeginPass = BeginPass;
			EngineLoop.GuiEndPass = EndPass;
		}

		internal static void EnsureHooked() { }

		internal static readonly List<string> clicks = new List<string>();
		internal static readonly Dictionary<int, float> slides = new Dictionary<int, float>();
		internal static List<string> drawn = new List<string>();
		static List<string> drawing = new List<string>();
		static int sliderIndex;

		static void BeginPass()
		{
			drawing = new List<string>();
			sliderIndex = 0;
		}

		// what the start asked for counts for one pass only
		static void EndPass()
		{
			drawn = drawing;
			BeginPass();
			clicks.Clear();
			slides.Clear();
		}

		public static bool Button(Rect position, string text)
		{
			drawing.Add("button " + text);
			return clicks.Remove(text);
		}

		public static void Label(Rect position, string text)
		{
			drawing.Add("label " + text.Trim());
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			int index = sliderIndex++;
			float v;
			if (slides.TryGetValue(index, out v)) value = v;
			value = Mathf.Clamp(value, Mathf.Min(leftValue, rightValue), Mathf.Max(leftValue, rightValue));
			drawing.Add(string.Format(CultureInfo.InvariantCulture, "slider {0} = {1} ({2}..{3})", index, value, leftValue, rightValue));
			return value;
		}
	}
}
