// Namespaces the game's files import but that hold nothing the code uses (their types live in the global namespace).
namespace Entities { }
namespace ReferencesAndLinks { }
namespace EntityBehaviours.Audio { }
namespace DataComponents { }
namespace EntityComp { }
namespace ItemList { }
namespace Menu { }
namespace StateSystem { }
namespace GameEngine.Components { }
namespace Level { }
namespace LevelESC { }
namespace EnemySquad.Difficulty { }
namespace enums.Items { }
namespace enums.Crae { }
