// Stand-in for DoozyUI: the game's files import this namespace but use nothing of it.
namespace DoozyUI { static class Imported { } }
