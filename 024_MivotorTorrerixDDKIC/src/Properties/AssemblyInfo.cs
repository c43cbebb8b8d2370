using System.Runtime.CompilerServices;

// The CDM driver (098) is built on this part's configuration types and resources.
[assembly: InternalsVisibleTo("Mivotor.Torrerix.DDK.IC.CDM")]

// The firmware download dialog is internal; its test drives it directly.
[assembly: InternalsVisibleTo("ConsumablesMonitor.Tests")]
