// Part of the EZ GUI stand-in: how its controls call scriptWithMethodToInvoke.methodToInvoke, by
// name and without arguments. As in EZ GUI, the call goes through MonoBehaviour.Invoke (the
// control's delay is 0): it runs at the next frame's Invoke step, after the Start of what the tap
// brought in, so a handler fills a panel its button brought in.
// A method that returns IEnumerator runs as a coroutine of its script.
using UnityEngine;

internal static class UIInvoke
{
	internal static void Call(MonoBehaviour script, string method)
	{
		if (script == null || string.IsNullOrEmpty(method))
			return;
		script.Invoke(method, 0);
	}
}
