using System.Runtime.CompilerServices;

// The main shell registers the SDK's add-in adapters (AddinServiceRegistrationModule); the SDK's tests
// reach the adapters as the shell does.
[assembly: InternalsVisibleTo("Torrerix")]
[assembly: InternalsVisibleTo("Sdk.Tests")]
