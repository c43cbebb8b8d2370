using System.Runtime.CompilerServices;

// the platform tests set the inactivity monitor's times below a minute
[assembly: InternalsVisibleTo("Platform.Tests")]
