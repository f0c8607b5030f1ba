// Stand-in for TinyJson: the game's files import this namespace but use nothing of it.
namespace TinyJson { static class Imported { } }
