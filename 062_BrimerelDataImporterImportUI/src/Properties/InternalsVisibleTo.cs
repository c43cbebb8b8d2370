// The import dialogs are internal; tests/DataImporter drives them as the program does.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("DataImporter.Tests")]
