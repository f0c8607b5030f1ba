// Stand-in for UnityEngine (the engine is absent): the physics step, called by the frame loop after FixedUpdate.
namespace UnityEngine
{
	public static partial class Physics
	{
		internal static void Step(float dt) { }
	}
}
