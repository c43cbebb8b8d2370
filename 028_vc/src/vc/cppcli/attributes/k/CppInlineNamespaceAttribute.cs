/*
 * Repeatable assembly attribute whose constructor takes a string and stores none of it.
 */
namespace vc.cppcli.attributes.k
{
  [System.AttributeUsage(System.AttributeTargets.Assembly, AllowMultiple = true)]
  internal class CppInlineNamespaceAttribute : System.Attribute
  {
    public CppInlineNamespaceAttribute(string inlineNamespace)
    {
    }
  }
}
