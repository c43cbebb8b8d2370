#define TRACE
using System;
using System.Diagnostics;
using System.IO;
using System.Xml;

namespace QuaviVik
{
    // The part of QuareToImpl that reads the installed certificates: Initialize and the one-argument Validate
    // that the public methods call.
    public partial class QuareToImpl
    {
        /// <summary>
        /// Reads every DriverCert.xml below the DDK version folders of the bin path
        /// (binPath\DDKVersionDir\DriverDir\DriverCert.xml) into m_allPluginsDoc, once.
        /// </summary>
        /// <param name="doValidation">Add only drivers whose folder passes Validate.</param>
        unsafe private void Initialize(bool doValidation)
        {
            if (m_Initialized)
                return;

            Trace.WriteLine("QuareToImpl.Initialize:");

            InitializeXmlDoc();

            // Without a bin path, the folder of this assembly is used.
            String binPath = m_binPath;
            if (binPath == String.Empty)
            {
                binPath = Path.GetDirectoryName(this.GetType().Assembly.Location);
            }

            // Every folder of the bin path is a DDK version folder, unless the constructor named one.
            if (m_specificDDDKDir != String.Empty)
            {
                m_ddkVersionDirs = new String[] { Path.Combine(binPath, m_specificDDDKDir) };
            }
            else
            {
                m_ddkVersionDirs = Directory.GetDirectories(binPath);
            }

            foreach (String ddkVersionDir in m_ddkVersionDirs)
            {
                foreach (String driverCert in Directory.GetFiles(ddkVersionDir, this.driverCertName, SearchOption.AllDirectories))
                {
                    try
                    {
                        Trace.WriteLine("Reading: " + driverCert);
                        XmlDocument certDoc = new XmlDocument();
                        certDoc.XmlResolver = null;
                        certDoc.Load(driverCert);

                        if (!CheckVersion(certDoc) || !CheckRuntime(certDoc))
                        {
                            Trace.WriteLine("Skipped: certificate version or runtime not supported.");
                            continue;
                        }

                        String driverDir = Path.GetDirectoryName(driverCert);
                        bool wouldPassFullValidation;
                        if (!doValidation || Validate(certDoc, driverDir, &wouldPassFullValidation))
                        {
                            Add(certDoc, ddkVersionDir, driverDir);
                            Trace.WriteLine("Success.");
                        }
                    }
                    catch (Exception e)
                    {
                        Trace.WriteLine("Cannot read " + driverCert + ": " + e.Message);
                    }
                }
            }

            m_Initialized = true;
        }

        unsafe private bool Validate(XmlNode componentNode)
        {
            bool wouldPassFullValidation;
            return Validate(componentNode, &wouldPassFullValidation);
        }
    }
}
