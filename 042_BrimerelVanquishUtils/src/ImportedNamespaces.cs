// Namespaces that files of this part import but of which they use no type; the assemblies behind them are not
// among the parts. Declaring them (empty) lets those using directives stand as they are.
namespace Brimerel.PAQ.Utils { }
namespace Brimerel.Vanquish.Controls_CL { }
namespace CmHelpManager { }
namespace CmSymbols { }
namespace Mivotor.CmDDK { }
namespace Mivotor.PAT.ChromSvc.Misc { }
namespace Mivotor.Torrerix.Displayables { }
