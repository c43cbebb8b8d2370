using System;
using System.IO;

namespace DriverKit.Tests
{
    // A class the loaders create from the test assembly, which stands in a Drivers folder as the plug-in.
    public class SampleDriver
    {
    }

    public class NewerSampleDriver
    {
    }

    // Writes unsigned DriverCert.xml items for the test assembly.
    internal static class DriverCertificates
    {
        public static string Item(string type, string driverID, Type driverClass, string assemblyVersion, string ddkVersion, string minimumDDKVersion)
        {
            return "<" + type + ">" +
                "<DriverID>" + driverID + "</DriverID>" +
                "<Name>" + Path.GetFileName(driverClass.Assembly.Location) + "</Name><Path>.</Path><Hash></Hash>" +
                "<Class>" + driverClass.FullName + "</Class>" +
                "<AssemblyVersion>" + assemblyVersion + "</AssemblyVersion>" +
                "<DDKVersion>" + ddkVersion + "</DDKVersion>" +
                "<MinimumDDKVersion>" + minimumDDKVersion + "</MinimumDDKVersion>" +
                "</" + type + ">";
        }
    }
}
