using System.Runtime.CompilerServices;

// The tests reach the routing host, whose starter (the host program) is not part of this kit.
[assembly: InternalsVisibleTo("Robot.Tests")]
