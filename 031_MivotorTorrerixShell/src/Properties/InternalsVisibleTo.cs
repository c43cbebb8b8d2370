// The data importer (part 062) hands the imported sequence to the running console through the shell's
// CommandLineRedirector.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("DataImporter")]
