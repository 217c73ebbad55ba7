// Host side of the GUI stand-in (not part of the engine's API): the start clicks OnGUI buttons by
// their text, moves sliders and reads what the last OnGUI pass drew.
using System.Collections.Generic;
using UnityEngine;

namespace UnityHost
{
	public static class HostGui
	{
		// in the next OnGUI pass, GUI.Button with this text returns true (once)
		public static void Click(string text)
		{
			GUI.EnsureHooked();
			GUI.clicks.Add(text);
		}

		// in the next OnGUI pass, the index-th HorizontalSlider returns value (once)
		public static void Slide(int index, float value)
		{
			GUI.EnsureHooked();
			GUI.slides[index] = value;
		}

		// "button Set Car", "slider 0 = 30 (20..40)", "label maxSteeringAngle: 30"
		public static IReadOnlyList<string> Drawn
		{
			get
			{
				GUI.EnsureHooked();
				return GUI.drawn;
			}
		}
	}
}
