// A namespace that a file of this part imports but of which it uses no type; the assembly behind it is not among
// the parts. Declaring it (empty) lets the using directive stand as it is.
namespace Brimerel.Millennium.Common.Interfaces { }
