// Stand-in declarations of the Silverlight namespaces that src/ imports but takes nothing from.
// A namespace exists for the compiler only while it holds a type, hence one empty type each.
namespace System.Windows.Ink { internal static class Namespace { } }
namespace System.Windows.Media.Animation { internal static class Namespace { } }
namespace System.Windows.Media.Imaging { internal static class Namespace { } }
namespace System.Windows.Documents { internal static class Namespace { } }
namespace System.Windows.Resources { internal static class Namespace { } }
