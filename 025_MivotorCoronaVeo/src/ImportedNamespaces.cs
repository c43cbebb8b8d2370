// Namespaces that files of this part import but of which they use no type; the assemblies behind them are not
// among the parts. Declaring them (empty) lets those using directives stand as they are.
namespace CmSymbols { }
namespace Mivotor.Torrerix.PropertySpace { }
namespace Mivotor.Torrerix.Symbols.Device { }
