// Stand-in for Coffee.UIEffect: the game's files import this namespace but use nothing of it.
namespace Coffee.UIEffect { static class Imported { } }
