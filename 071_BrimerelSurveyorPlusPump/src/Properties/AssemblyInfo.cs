using System.Reflection;

// The DDK reads these from the driver assembly when it creates the driver's device: the company (required) as
// the driver's manufacturer, the file version as the driver's version, title, description and copyright.
[assembly: AssemblyTitle("Brimerel.SurveyorPlus.Pump")]
[assembly: AssemblyDescription("Driver for the quaternary LC pump on Ethernet")]
[assembly: AssemblyCompany("Brimerel")]
[assembly: AssemblyProduct("Brimerel.SurveyorPlus.Pump")]
[assembly: AssemblyCopyright("Copyright Brimerel")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
