// Namespaces that files of this part import but of which they use no type; the assemblies behind them are not
// among the parts. Declaring them (empty) lets those using directives stand as they are.
namespace CmDDK { }
namespace CmDDK.CmUsb { }
namespace CmDDK.CmUsb.Api { }
namespace CmDDK.Common.Diagnostics { }
namespace CmSymbolsExtensions { }
namespace Mivotor.DAD3000.SensorExpansionBoard { }
namespace Mivotor.DatasystemDataStructures.Datatypes.WellknownDataValueStrings { }
namespace Mivotor.DatasystemFoundation.Datatypes.SignalCapabilities { }
namespace Mivotor.DeviceTool { }
namespace Mivotor.Diagnostics.Domain.Model { }
namespace Mivotor.Diagnostics.Domain.TestExecution { }
namespace Mivotor.Diagnostics.Support { }
namespace Mivotor.HardwareServices.CmHelpers { }
namespace Mivotor.Torrerix.Accessories { }
namespace Mivotor.Torrerix.Acquisition.Common { }
namespace Mivotor.Torrerix.CmHelpers { }
namespace Mivotor.Torrerix.Controls { }
namespace Mivotor.Torrerix.DME.CommManagement { }
namespace Mivotor.Torrerix.DriverHelper { }
namespace Mivotor.Torrerix.PredefinedEnums { }
namespace Mivotor.Torrerix.Symbols.FeatureList { }
namespace Mivotor.Torrerix.USB { }
