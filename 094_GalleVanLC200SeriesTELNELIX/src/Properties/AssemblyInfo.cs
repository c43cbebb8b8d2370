using System.Reflection;

// The DDK reads these from the driver assembly when it creates the driver's device: the company (required) as
// the driver's manufacturer, the file version as the driver's version, title, description and copyright.
[assembly: AssemblyTitle("GalleVan.LC200Series.TELNELIX")]
[assembly: AssemblyDescription("Driver for the UV/DAD detector on RS-232")]
[assembly: AssemblyCompany("GalleVan")]
[assembly: AssemblyProduct("GalleVan.LC200Series.TELNELIX")]
[assembly: AssemblyCopyright("Copyright GalleVan")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
