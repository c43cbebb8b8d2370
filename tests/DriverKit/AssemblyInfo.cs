using System.Reflection;

// The test drivers of this assembly run under the DDK, which reads the driver assembly's company when it creates
// the main device (and refuses a driver assembly without one).
[assembly: AssemblyCompany("DriverKit.Tests")]
