// Stand-in for SimpleJson: the game's files import this namespace but use nothing of it.
namespace SimpleJson { static class Imported { } }
