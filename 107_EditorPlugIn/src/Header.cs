using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[assembly: AssemblyVersion("2.7.0.0")]
[assembly: ComVisible(false)]
[assembly: CLSCompliant(true)]
