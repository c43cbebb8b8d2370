using System.Reflection;
using System.Runtime.CompilerServices;
using Mivotor.DDK.V2;

[assembly: AssemblyAppName("GC System driver for Chromeleon 7.3.2")]
[assembly: AssemblyDescriptionAttribute("Driver supporting Mivotor GC 7890B and 8890 instruments with up to 16 temp zones, 8 pressure or flow modules, 2 injectors operable at the same time, 1 detector signal and user signals. Driver also provides functionality to predefine an instruments setup using a sequence view.")]
[assembly: AssemblyVersion("1.23.0.0")]
[assembly: AssemblyFileVersion("1.23.0.0")]
[assembly: AssemblyCopyright("Copyright © 2019 Example Instruments, inc.")]
[assembly: AssemblyAppUrl("http://www.instrument-vendor.example")]
[assembly: AssemblyAppType(AssemblyAppTypeAttribute.DEVICE_DRIVER)]
[assembly: AssemblyCompanyAttribute("Example Instruments, inc")]
[assembly: AssemblyTrademarkAttribute("Chromeleon")]
[assembly: AssemblyProductAttribute("Chromeleon 7.3.2")]
