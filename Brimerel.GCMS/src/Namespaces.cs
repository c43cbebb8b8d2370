// Namespaces of the family that the parts import (using directives) but take no type from here;
// a namespace of a referenced assembly exists only through a type in it.
namespace Brimerel.GCMS.Hermes.Common { internal static class NamespaceMarker { } }
namespace Brimerel.GCMS.Data.InstTemplate { internal static class NamespaceMarker { } }
namespace Brimerel.GCMS.Common.DataModel { internal static class NamespaceMarker { } }
namespace Brimerel.GCMS.Tasks.Method { internal static class NamespaceMarker { } }
