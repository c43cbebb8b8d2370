using System.Reflection;

// The DDK runtime refuses a driver assembly without its company.
[assembly: AssemblyCompany("Mivotor")]
[assembly: AssemblyProduct("DAD-3000 driver")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
