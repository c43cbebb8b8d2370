/*
 * Turns off COM visibility for the assembly and declares an attribute, allowed once per assembly,
 * whose constructor takes a string and keeps nothing from it.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Reflection;
using Mivotor.Torrerix.Common;

// Hide certain classes from COM/VB6
[assembly: ComVisible(false)]

namespace AssemblyMetadata
{
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    internal class AssemblyInfoAttribute : Attribute
    {
        public AssemblyInfoAttribute(string str)
        {
        }
    }
}
