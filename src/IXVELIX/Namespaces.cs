// Namespaces that the code imports but takes nothing from.
namespace IXVELIX.API { }
namespace IXVELIX.Extension { }
namespace IXVELIX.Extensions { }
namespace IXVELIX.ExtensionMethods { }
namespace IXVELIX.Attributes.ValidityCheck { }
namespace IXVELIX.Attributes.Formatting { }
namespace IXVELIX.Utility { }
namespace IXVELIX.Tasking.ThreadPool { }
namespace IXVELIX.Scenes { }
namespace IXVELIX.Properties { }
namespace IXVELIX.History { }
namespace IXVELIX.Core { }
namespace IXVELIX.AssetOperations { }
namespace IXVELIX.Animations { }
namespace IXVELIX.Object { }
namespace IXVELIX.SimpleEntityDataExchangableHelper { }
namespace IXVELIXCore { }
