using System.Reflection;

// The DDK refuses a driver whose assembly names no company; it also shows the title and file version.
[assembly: AssemblyTitle("Mivotor.Torrerix.ASE350Driver")]
[assembly: AssemblyCompany("Mivotor")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Extraction.Tests")]
