// Stand-in for the Unity engine's UnityScript runtime: the built-in the scripts call.
namespace UnityScript.Lang
{
	public static class UnityBuiltins
	{
		public static int parseInt(float value) => (int)value;
	}
}
