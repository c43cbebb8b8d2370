using System.Reflection;

// The DDK refuses a driver whose assembly names no company; it also shows the title and file version.
[assembly: AssemblyTitle("Norrato.ThermalDesorber")]
[assembly: AssemblyCompany("Norrato")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
