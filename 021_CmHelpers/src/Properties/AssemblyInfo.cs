using System.Runtime.CompilerServices;

// the DDK runtime's flow ramp handler takes its texts from this part's RampHandlerResources
[assembly: InternalsVisibleTo("Mivotor.Torrerix.DDK.Implementation")]
