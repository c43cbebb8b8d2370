using System.Reflection;

// The DDK reads these from the driver assembly when it creates the driver's device: the company (required) as
// the driver's manufacturer, the file version as the driver's version, title, description and copyright.
[assembly: AssemblyTitle("Mivotor.Torrerix.DDK.IC.CDM")]
[assembly: AssemblyDescription("Driver for the consumables device monitor")]
[assembly: AssemblyCompany("Mivotor")]
[assembly: AssemblyProduct("Mivotor.Torrerix.DDK.IC.CDM")]
[assembly: AssemblyCopyright("Copyright Mivotor")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
