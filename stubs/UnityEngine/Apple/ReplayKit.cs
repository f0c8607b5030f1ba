// Stand-in for UnityEngine.Apple.ReplayKit (iOS screen recording): the game imports the namespace but uses none of its types.
namespace UnityEngine.Apple.ReplayKit
{
	static class Imported { }
}
