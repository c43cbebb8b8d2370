using System.Reflection;

// The DDK reads these from the driver assembly when it creates the driver's device: the company (required) as
// the driver's manufacturer, the file version as the driver's version, title, description and copyright.
[assembly: AssemblyTitle("Agilent.G1888HS")]
[assembly: AssemblyDescription("Driver for the Agilent G1888 headspace sampler")]
[assembly: AssemblyCompany("Mivotor")]
[assembly: AssemblyProduct("Agilent.G1888HS")]
[assembly: AssemblyCopyright("Copyright Mivotor")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
