/*
 * Tests QuareToImpl's enumeration and lookup of plug-ins under a temporary bin path laid out as
 * V1\Sample\DriverCert.xml. The fixture copies the test assembly into the driver folder and writes
 * two DriverItem entries: Test.Sample, and Test.Future, whose last two fields are 2.0. Dispose
 * deletes the whole bin path. The final integer argument of each call selects the mode: with 1 the
 * unsigned certificate is accepted, with 0 it is refused.
 */
using System;
using System.IO;
using System.Xml;
using QuaviVik;
using Xunit;

namespace DriverKit.Tests
{
    // Part 060: plug-in enumeration and lookup over binPath\<DDK version folder>\<driver folder>\DriverCert.xml.
    public class QuaviVikTests : IDisposable
    {
        /// <summary>
        /// Unique under the temp folder, so concurrent runs and leftover folders cannot collide.
        /// </summary>
        private readonly string m_BinPath = Path.Combine(Path.GetTempPath(), "QuaviVik_" + Guid.NewGuid().ToString("N"));
        private readonly string m_DriverDir;

        public QuaviVikTests()
        {
            m_DriverDir = Path.Combine(m_BinPath, "V1", "Sample");
            Directory.CreateDirectory(m_DriverDir);
            // The test assembly is the driver: it carries DriverKit.Tests.DriverInfo (FriendlyName, DeviceManufacturer).
            string assembly = typeof(SampleDriver).Assembly.Location;
            File.Copy(assembly, Path.Combine(m_DriverDir, Path.GetFileName(assembly)));
            File.WriteAllText(Path.Combine(m_DriverDir, "DriverCert.xml"),
                "<ItemList>" +
                DriverCertificates.Item("DriverItem", "Test.Sample", typeof(SampleDriver), "1.0.0.0", "1.0", "") +
                DriverCertificates.Item("DriverItem", "Test.Future", typeof(SampleDriver), "1.0.0.0", "2.0", "2.0") +
                "</ItemList>");
        }

        public void Dispose()
        {
            Directory.Delete(m_BinPath, true);
        }

        [Fact]
        public void GetEnumeration_ListsTheDriversOfTheCurrentDDKWithTheirDriverInfo()
        {
            string xml = null;
            // Asked with "1.5", the result lists Test.Sample only; Test.Future, whose entry
            // carries 2.0, is not among the items.
            new QuareToImpl(m_BinPath).GetEnumeration(ref xml, "DriverItem", "1.5", 1);

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            XmlNodeList items = doc.SelectNodes("/ItemList/DriverItem");
            Assert.Equal(1, items.Count);
            Assert.Equal("Test.Sample", items[0].SelectSingleNode("DriverID").InnerText);
            Assert.Equal("Sample driver", items[0].SelectSingleNode("FriendlyName").InnerText);
            // DriverPath is the folder that holds the certificate, not the bin path.
            Assert.Equal(m_DriverDir, items[0].SelectSingleNode("DriverPath").InnerText);
        }

        [Fact]
        public void FindPlugin_TakesAnUnsignedCertificateOnlyInDeveloperMode()
        {
            string componentXml = null, ddkPath = null;
            Assert.True(new QuareToImpl(m_BinPath).FindPlugin(ref componentXml, ref ddkPath, "DriverItem", "Test.Sample", 1));
            Assert.Contains("<FriendlyName>Sample driver</FriendlyName>", componentXml);
            // ddkPath receives the version folder V1, one level above the driver folder.
            Assert.Equal(Path.Combine(m_BinPath, "V1"), ddkPath);

            // The same lookup with mode 0 fails on the unsigned certificate.
            Assert.False(new QuareToImpl(m_BinPath).FindPlugin(ref componentXml, ref ddkPath, "DriverItem", "Test.Sample", 0));
        }

        [Fact]
        public void FindPlugin_RefusesAFolderWithAnAssemblyTheCertificateDoesNotList()
        {
            // A text file with a .dll name is enough: any assembly file in the folder that the
            // certificate does not list makes the lookup fail.
            File.WriteAllText(Path.Combine(m_DriverDir, "Unlisted.dll"), "not listed");
            string componentXml = null, ddkPath = null;
            Assert.False(new QuareToImpl(m_BinPath).FindPlugin(ref componentXml, ref ddkPath, "DriverItem", "Test.Sample", 1));
        }
    }
}
