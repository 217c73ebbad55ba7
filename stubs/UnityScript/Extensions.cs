// Stands in for UnityScript's UnityScript.Lang.Extensions, the helpers compiled UnityScript calls.
namespace UnityScript.Lang
{
	public static class Extensions
	{
		public static int get_length(System.Array array)
		{
			return array.Length;
		}
	}
}
