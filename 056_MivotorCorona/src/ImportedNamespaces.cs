// Namespaces that files of this part import but of which they use no type; the assembly behind it is not
// among the parts. Declaring it (empty) lets those using directives stand as they are.
namespace Mivotor.PhysicalUnits { }
