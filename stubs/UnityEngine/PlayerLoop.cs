// Stand-in for UnityEngine.PlayerLoop (the engine's frame-loop phases): the game imports the namespace but uses none of its types.
namespace UnityEngine.PlayerLoop
{
	static class Imported { }
}
