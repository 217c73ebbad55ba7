// Part of the EZ GUI stand-in: how its controls call scriptWithMethodToInvoke.methodToInvoke, by
// name and without arguments. A method that returns IEnumerator runs as a coroutine of its script.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

internal static class UIInvoke
{
	internal static void Call(MonoBehaviour script, string method)
	{
		if (script == null || string.IsNullOrEmpty(method))
			return;
		for (Type type = script.GetType(); type != null; type = type.BaseType)
		{
			MethodInfo info = type.GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if (info == null)
				continue;
			object result = info.Invoke(script, null);
			if (result is IEnumerator routine)
				script.StartCoroutine(routine);
			return;
		}
		Debug.LogWarning(script.GetType().Name + " has no method " + method + " to invoke");
	}
}
