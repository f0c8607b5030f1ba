// Stand-in for UnityEngine's immediate-mode GUI (the engine is absent): nothing is drawn.
namespace UnityEngine
{
	public class GUIStyle { }

	public static class GUI
	{
		public static void Label(Rect position, string text, GUIStyle style) { }
	}
}
