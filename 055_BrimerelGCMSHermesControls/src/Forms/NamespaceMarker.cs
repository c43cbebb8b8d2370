// SSLControl imports this namespace of the assembly, whose files are absent; it takes no type from it.
namespace Brimerel.GCMS.Hermes.Controls.Forms { internal static class NamespaceMarker { } }
