using System.Reflection;

// The DDK reads these from the driver assembly when it creates the driver's device: the company (required) as
// the driver's manufacturer, the file version as the driver's version (DriverInfo names 1.23.0.0).
[assembly: AssemblyTitle("Mivotor.AFC3000")]
[assembly: AssemblyDescription("Driver for the AFC3000 fraction collector")]
[assembly: AssemblyCompany("Mivotor")]
[assembly: AssemblyProduct("Mivotor.AFC3000")]
[assembly: AssemblyCopyright("Copyright Mivotor")]
[assembly: AssemblyVersion("1.23.0.0")]
[assembly: AssemblyFileVersion("1.23.0.0")]
