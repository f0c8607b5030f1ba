// Stand-in for the Facebook SDK for Unity: the game imports Facebook.Unity and Facebook.Unity.Example but uses none of their types.
namespace Facebook.Unity.Example
{
	static class Imported { }
}
