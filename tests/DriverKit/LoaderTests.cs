/*
 * Checks how CmDDKLoader finds driver certificates in a Drivers folder beside its own assembly and
 * creates the class a certificate names. Each test gets a fresh, uniquely named driver folder
 * holding a copy of the test assembly. WriteCertificate adds a DriverCert.xml built from
 * DriverCertificates.Item entries, with {ID} replaced by the folder name so that the driver ID
 * matches the folder. Dispose deletes the folder, so certificates never carry over between tests.
 * Internal members are reached through reflection.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;
using Mivotor.Torrerix.DDK.Implementation;
using Xunit;

namespace DriverKit.Tests
{
    // Part 064: CmDDKLoader finds plug-ins in <folder of the loader>\Drivers\<driver>\DriverCert.xml and creates them.
    public class LoaderTests : IDisposable
    {
        private readonly string m_DriverDir;

        public LoaderTests()
        {
            string loaderDir = Path.GetDirectoryName(typeof(CmDDKLoader).Assembly.Location);
            // The folder name doubles as the driver ID; a GUID in "N" form keeps runs and leftover
            // folders apart.
            m_DriverDir = Path.Combine(loaderDir, "Drivers", "DriverKitTest_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_DriverDir);
            string assembly = typeof(SampleDriver).Assembly.Location;
            // The copied assembly holds the sample driver types that the certificates name.
            File.Copy(assembly, Path.Combine(m_DriverDir, Path.GetFileName(assembly)));
        }

        public void Dispose()
        {
            Directory.Delete(m_DriverDir, true);
        }

        private string WriteCertificate(params string[] items)
        {
            string driverID = Path.GetFileName(m_DriverDir);
            // Items are joined inside one ItemList root; the {ID} placeholder lets callers build
            // items before the ID is known.
            File.WriteAllText(Path.Combine(m_DriverDir, "DriverCert.xml"), "<ItemList>" + string.Join("", items).Replace("{ID}", driverID) + "</ItemList>");
            return driverID;
        }

        [Fact]
        public void CreateInstance_CreatesTheClassThatTheCertificateNamesForTypeAndDriverID()
        {
            string driverID = WriteCertificate(
                DriverCertificates.Item("ConfigurationItem", "{ID}", typeof(NewerSampleDriver), "1.0.0.0", "1.0", ""),
                DriverCertificates.Item("DriverItem", "{ID}", typeof(SampleDriver), "1.0.0.0", "1.0", ""));

            // Both items share one driver ID; the DriverItem type selects SampleDriver, and the
            // ConfigurationItem's class is not created.
            object driver = new CmDDKLoader().CreateInstance("DriverItem", driverID);

            Assert.Equal(typeof(SampleDriver).FullName, driver.GetType().FullName);
            // A driver ID with an extra suffix matches no item, and CreateInstance returns null
            // instead of throwing.
            Assert.Null(new CmDDKLoader().CreateInstance("DriverItem", driverID + ".Other"));
        }

        [Fact]
        public void NewestVersionIsCreated_BestMatchRanksTheVersionsOfTheDriverNode()
        {
            string driverID = WriteCertificate(
                DriverCertificates.Item("DriverItem", "{ID}", typeof(SampleDriver), "1.0.0.0", "1.0", ""),
                DriverCertificates.Item("DriverItem", "{ID}", typeof(NewerSampleDriver), "2.0.0.0", "2.0", ""));

            // Given two versions of one driver, the 2.0 item is the one created.
            Assert.Equal(typeof(NewerSampleDriver).FullName, new CmDDKLoader().CreateInstance("DriverItem", driverID).GetType().FullName);

            // FindBestPlugin is internal: the driver node asks for the older versions.
            object[] args = { null, string.Empty, "DriverItem",
                DriverCertificates.Item("DriverItem", driverID, typeof(SampleDriver), "1.0.0.0", "1.0", "") };
            // Arguments are passed by reference: args[0] receives the chosen certificate node and
            // args[1] a path, here the loader's own folder. The last argument is the asking node,
            // version 1.0, and the node returned names SampleDriver.
            bool found = (bool)typeof(CmDDKLoader).GetMethod("FindBestPlugin", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(new CmDDKLoader(), args);

            Assert.True(found);
            Assert.Equal(typeof(SampleDriver).FullName, ((XmlNode)args[0]).SelectSingleNode("Class").InnerText);
            Assert.Equal(Path.GetDirectoryName(typeof(CmDDKLoader).Assembly.Location), args[1]);
        }

        [Fact]
        public void Validation_RefusesAnUnlistedAssembly_AndAnUnsignedCertificateOutsideDeveloperMode()
        {
            string driverID = WriteCertificate(DriverCertificates.Item("DriverItem", "{ID}", typeof(SampleDriver), "1.0.0.0", "1.0", ""));

            CmDDKLoader signedOnly = new CmDDKLoader();
            // With m_Mode set to 0 the unsigned certificate written above is refused, and
            // CreateInstance returns null.
            typeof(CmDDKLoader).GetField("m_Mode", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(signedOnly, 0);
            Assert.Null(signedOnly.CreateInstance("DriverItem", driverID));

            // A text file with a .dll name that the certificate does not list is enough to refuse
            // the folder, even in the default mode.
            File.WriteAllText(Path.Combine(m_DriverDir, "Unlisted.dll"), "not listed");
            Assert.Null(new CmDDKLoader().CreateInstance("DriverItem", driverID));
        }
    }
}
