// Stand-in for namespaces that the code imports but takes nothing from: Curvy DevTools, Rewired, A* Pathfinding, I2 Localization, UIK, SpriteGlow, Unity IAP security.
namespace FluffyUnderware.DevTools.Extensions { }
namespace Rewired.Components { }
namespace Pathfinding { }
namespace I2.Loc { }
namespace UIK { }
namespace SpriteGlow { }
namespace UnityEngine.Purchasing.Security { }
