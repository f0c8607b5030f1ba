// The game's namespaces that its files import but that hold nothing that they use.
namespace g { }
namespace com.mygame.basic { }
namespace GameLogic { }
namespace FootballLegend.Ads { }
namespace Store { }
namespace TExtensionMethods { }
namespace BraveRia { }
