// Namespaces the scripts import; the types they hold are not used by these scripts.
namespace StructConfig { }
namespace Purchasing { }
namespace UI.Common { }
namespace UI.Main { }
