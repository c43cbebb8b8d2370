// Namespaces that files of this part import but of which they use no type; the assemblies behind them are not
// among the parts. Declaring them (empty) lets those using directives and aliases stand as they are.
namespace ModuleControl { }
namespace Mivotor.ES.CommonForms { }
namespace Mivotor.ES.CommandMessages { }
namespace Mivotor.ES.SeriesMessages { }
namespace Mivotor.CmDevice.DDK { }
namespace Mivotor.Torrerix.DDK.Symbols { }
namespace Mivotor.Torrerix.USBXpress { }
namespace Mivotor.Torrerix.USBDevManager.Driver { }
namespace Mivotor.Torrerix.HidUsbDiscovery { }
namespace Mivotor.Torrerix.Data { }
namespace Mivotor.Torrerix.Defs { }
namespace Mivotor.Torrerix.Device { }
namespace Mivotor.Torrerix.Commands { }
namespace Mivotor.Torrerix.Communication.USBTCP { }
