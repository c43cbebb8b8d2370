// Stand-in for the Syncfusion WinForms controls, built on plain WinForms.
// The parts name these namespaces in using directives without calling a type from them; one
// internal marker each lets those directives resolve.
namespace Syncfusion.Windows.Forms.Diagram
{
    internal static class NamespaceMarker { }
}

namespace Syncfusion.Windows.Forms.Diagram.Automation
{
    internal static class NamespaceMarker { }
}

namespace Syncfusion.Windows.UI
{
    internal static class NamespaceMarker { }
}

namespace Syncfusion.Collections
{
    internal static class NamespaceMarker { }
}
