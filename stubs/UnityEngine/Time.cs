// Stand-in for UnityEngine.Time (the engine is absent): only the frame step the maths needs; the frame loop owns the clock.
namespace UnityEngine
{
	public static partial class Time
	{
		public static float timeScale { get; set; } = 1;
		public static float deltaTime => 1f / 60 * timeScale;
	}
}
