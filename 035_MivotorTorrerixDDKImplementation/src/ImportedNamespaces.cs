// Namespaces that files of this part import but of which they use no type; the assemblies behind them are not
// among the parts. Declaring them (empty) lets those using directives and aliases stand as they are.
namespace Win32 { }
namespace Mivotor.PhysicalUnits { }
namespace Mivotor.Torrerix.PhysicalUnits { }
namespace Mivotor.Common.Torrerix.Symbols { }
namespace Mivotor.Torrerix.Symbols.Views { }
namespace Mivotor.Torrerix.Dac { }
namespace Mivotor.Torrerix.FileTypes { }
namespace Mivotor.Torrerix.Toolbox.General { }
namespace Mivotor.Torrerix.IPCTools.Implementation { }
namespace Mivotor.Torrerix.IPCTools.IPProxy { }
namespace Mivotor.Torrerix.IPCTools.IPServices { }
