/*
 * Builds an in-memory catalogue of plug-in items read from DriverCert.xml files and answers
 * queries on it. GetEnumeration lists items of one type that fit a DDK version, FindPlugin picks
 * the newest item for a driver ID, and FindBestPlugin scores items against a driver description.
 * Add fills the shared m_allPluginsDoc, appending DDKPath and DriverPath children that the lookups
 * later read. When m_Mode is 1, unsigned certificates, unlisted entries and hash mismatches are
 * tolerated; otherwise each one is a failure. Returned plug-ins pass Validate's signature and
 * SHA-1 checks before AddDriverInfo loads their assembly for display strings.
 */
#define TRACE
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Text.RegularExpressions;
using System.Xml;

namespace QuaviVik
{
    #region Public class QuareToImpl.
    public partial class QuareToImpl
    {
        /// <summary>
        /// File name joined to a plug-in's DriverPath to locate its certificate; CommonConstruct
        /// sets it to DriverCert.xml.
        /// </summary>
        private String driverCertName;
        private bool m_Initialized;
        /// <summary>
        /// Shared catalogue with a single ItemList root; every lookup queries it, and Add appends
        /// imported items under m_itemListNode.
        /// </summary>
        private XmlDocument m_allPluginsDoc;
        /// <summary>
        /// The ItemList root of m_allPluginsDoc, kept so that Add can append items without
        /// searching for the root.
        /// </summary>
        private XmlNode m_itemListNode;
        private String m_binPath;
        /// <summary>
        /// Resolves the sig and cm prefixes used in the XPath queries of Add, Validate and
        /// CheckVersion.
        /// </summary>
        private XmlNamespaceManager m_NameSpaceManager;
        /// <summary>
        /// A value of 1 is developer-license mode (see HaveDeveloperLicense). In that mode Add
        /// accepts unsigned certificates, Validate skips the signature check, and leftover entries
        /// or bad hashes only clear the full-validation flag instead of failing. GetEnumeration
        /// sets it to 1; the public FindPlugin sets it from its argument.
        /// </summary>
        private int m_Mode;
        private String m_specificDDDKDir;
        /// <summary>
        /// Version directories that FindDDKV1Path searches in array order.
        /// </summary>
        private String[] m_ddkVersionDirs;

        /// <summary>
        /// Bounds AddDriverInfo's indexed resource names to ManufacturerSubgroup1 through
        /// ManufacturerSubgroup19.
        /// </summary>
        private static int MAX_NUMBER_OF_SUBGROUPS = 20;
        /// <summary>
        /// Highest MinVersion a certificate may declare and still pass CheckVersion.
        /// </summary>
        private static int CURRENT_CERTIFICATE_VERSION = 2;

        #region Constructors
        public QuareToImpl(String binPath, String specificDDKDir) 
        { 
            this.m_binPath = binPath;
            this.m_specificDDDKDir = specificDDKDir;
            CommonConstruct();
        }

        public QuareToImpl(String binPath)
        {
            this.m_binPath = binPath;
            this.m_specificDDDKDir = String.Empty;
            CommonConstruct();
        }

        public QuareToImpl()
        {
            this.m_binPath = String.Empty;
            this.m_specificDDDKDir = String.Empty;
            CommonConstruct();
        }

        /// <summary>
        /// All constructors share this step, so the certificate name and the prefixes exist before
        /// any query runs.
        /// </summary>
        private void CommonConstruct()
        {
            this.driverCertName = "DriverCert.xml";

            this.m_NameSpaceManager = new XmlNamespaceManager(new NameTable());
            // Lets the /sig:Signature/sig:Object paths below match the signature elements of a
            // signed certificate file.
            this.m_NameSpaceManager.AddNamespace("sig", "http://www.w3.org/2000/09/xmldsig#");
            this.m_NameSpaceManager.AddNamespace("cm", "");
        }

        #endregion

        // Provides a list of all known drivers (configuration items) for the installed DDKs.
        // Returns an empty string if the enumeration fails.
        public void GetEnumeration(ref String nodeList, 
			System.String type, System.String currentDDKVersion, 
			int mode)
        {
            XmlDocument doc = null;
            XmlNode node;
            XmlNode importedNode = null;

            XmlNodeList components = null;

            try
            {
                // Forces mode 1 before Initialize, so any code reading m_Mode during the
                // enumeration applies the lenient rules.
                m_Mode = 1;

                Initialize(true);

                // Results go into a fresh document, so the items imported below are copies, and
                // AddDriverInfo changes those copies rather than m_allPluginsDoc.
                doc = new XmlDocument();
                importedNode = doc.CreateElement("ItemList");
                doc.AppendChild(importedNode);

                // The type argument becomes part of the XPath; for example, "DriverItem" selects
                // the ItemList/DriverItem children of the catalogue.
                components = m_allPluginsDoc.SelectNodes("ItemList/" + type);
                foreach (XmlNode component in components)
                {
                    try
                    {
                        // A deep import copies the item into the result document; the copy must
                        // belong to doc before it can be appended to importedNode.
                        node = doc.ImportNode(component, true);

                        // Check version compatibility.
                        if (VersionMatch(node, currentDDKVersion))
                        {                        
                            // Only driver items get FriendlyName, DeviceManufacturer and Subgroup
                            // children. If the assembly or its resources cannot be read, the item
                            // is left out of the list.
                            if (type == "DriverItem")
                            {
                                if (!AddDriverInfo(node))
                                {
                                    continue;
                                }
                            }

                            importedNode.AppendChild(node);
                        }
                    }
                    catch (Exception e)
                    {
                        // If we don't find a plug-in, don't cause an error.
                        Trace.WriteLine("Cannot add " + DriverID(component));
                        // A failure on one item drops only that item and the loop continues. For
                        // example, a MinimumDDKVersion of "2" cannot be parsed by Version.
                        Trace.WriteLine(e.Message);
                    }
                }

                // An example result is <ItemList><DriverItem>...</DriverItem></ItemList>. With no
                // matching item the result is just <ItemList />.
                nodeList = doc.OuterXml;
            }
            catch (Exception e)
            {
                Trace.WriteLine("GetEnumeration failed: " + e.Message);
                nodeList = String.Empty;
            }
        }

        /// <summary>
        /// Finds a plug-in component as an XmlNode. 
        /// </summary>
        /// <param name="componentNode">If function succeeds, this will be set to the XmlNode that describes the plug-in.</param>
        /// <param name="ddkPath">If function succeeds, this will be set to the DDK path for this component.</param>
        /// <param name="type">The type of plug-in to search
        /// for ("StartupItem", "ConfigurationItem" or "ServiceItem").</param>
        /// <param name="driverID">The driver ID.</param>
        /// <returns>A bool value, true if a matching plug-in is found.</returns>
        internal bool FindPlugin(ref XmlNode componentNode, ref String ddkPath, String type, String driverID)
        {
            Trace.WriteLine("QuareToImpl.FindPlugin(type=" + type + ",driverID=" + driverID + ")");

            XmlNode newestComponentNode;
            componentNode = null;

            try
            {
                // Called with false here, whereas GetEnumeration passes true; the catalogue is
                // read only after Initialize returns.
                Initialize(false);

                String s = "ItemList/" + type + "[DriverID=\"" + driverID + "\"]";

                // Selects every item of the given type whose DriverID child equals driverID. An
                // empty result becomes null in FindNewestPlugin.
                XmlNodeList candidates = this.m_allPluginsDoc.SelectNodes("ItemList/" + type + "[DriverID=\"" + driverID + "\"]");

                if (candidates == null)
                {
                    Trace.WriteLine("Fail: No such node.");
                    return false;
                }

                // With several candidates, the one with the highest AssemblyVersion wins.
                newestComponentNode = FindNewestPlugin(candidates);

                componentNode = newestComponentNode;
                if (newestComponentNode == null)
                {
                    Trace.WriteLine("Fail: FindNewestPlugin returned null.");
                    return false;
                }

                // DDKPath is the child that Add appended when the item was imported; it names the
                // version directory the certificate came from.
                ddkPath = DDKPath(newestComponentNode);
                return true;
            }
            catch (Exception e)
            {
                Trace.WriteLine("FindPlugin failed: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Finds a plug-in component as an XML string.
        /// </summary>
        /// <param name="componentXml">If function succeeds, this will be set to the XML that describes the plug-in.</param>
        /// <param name="ddkPath">If function succeeds, this will be set to the DDK path for this component.</param>
        /// <param name="type">The type of plug-in to search
        /// for ("StartupItem", "ConfigurationItem" or "ServiceItem").</param>
        /// <param name="driverID">The driver ID.</param>
        /// <returns>A bool value, true if a matching plug-in is found.</returns>
        public bool FindPlugin(ref String componentXml, ref String ddkPath, String type, String driverID, int mode)
        {
            // Stores the caller's mode first, because the internal FindPlugin, Validate and
            // CheckXmlSignature all read m_Mode.
            m_Mode = mode;
            XmlNode componentNode = null;

            if (!FindPlugin(ref componentNode, ref ddkPath, type, driverID))
            {
                Trace.WriteLine("FindPlugin failed: No plug-in found.");
                return false;
            }
            
            // Validation runs before AddDriverInfo, so the file hashes are checked before
            // Assembly.LoadFrom loads the driver.
            if (!Validate(componentNode))
            {
                Trace.WriteLine("FindPlugin failed: Plug-in not valid.");
                return false;
            }
            
            if (type == "DriverItem")
            {
                // Here the node is the one inside m_allPluginsDoc, not a copy, so the appended
                // elements stay in the catalogue.
                if (!AddDriverInfo(componentNode))
                {
                    return false;
                }
            }

            componentXml = componentNode.OuterXml;

            return true;
        }

        /// <summary>
        /// Finds a plug-in component as an XmlNode. When there are many components, this function chooses
        /// best fit between the driver and suggested component.
        /// </summary>
        /// <param name="componentNode">If function succeeds, this must be set to the XmlNode that describes the plug-in.</param>
        /// <param name="ddkPath">If function succeeds, this will be set to the DDK path for this component.</param>
        /// <param name="type">The type of plug-in to search
        /// for ("StartupItem", "ConfigurationItem" or "ServiceItem").</param>
        /// <param name="driverNodeXml">The XML that describes the driver.</param>
        /// <returns>A bool value, true if a matching plug-in is found.</returns>
        internal bool FindBestPlugin(ref XmlNode componentNode, ref String ddkPath, String type, String driverNodeXml)
        {
            Trace.WriteLine("QuareToImpl.FindBestPlugin(type=" + type + ",driverNodeXml=" + driverNodeXml + ")");

            XmlNode bestComponent;
            componentNode = null;
            
            try
            {
                Initialize(false);

                XmlDocument doc = new XmlDocument();
                // Without a resolver, external references in driverNodeXml are not resolved while
                // it is parsed.
                doc.XmlResolver = null;
                doc.LoadXml(driverNodeXml);

                // FirstChild must be the driver element itself. XML that starts with a declaration
                // or a comment would yield that node instead.
                XmlNode driverNode = doc.FirstChild;

                String driverID = DriverID(driverNode);

                XmlNodeList components = this.m_allPluginsDoc.SelectNodes("ItemList/" + type + "[DriverID=\"" + driverID + "\"]");

                if (components == null)
                {
                    Trace.WriteLine("Fail: No such node.");
                    return false;
                }

                // Scores each candidate against the driver's DDKVersion, AssemblyVersion and
                // MinimumDDKVersion, and returns the highest-scoring one.
                bestComponent = FindBestMatch(components, driverNode);

                componentNode = bestComponent;

                if (bestComponent == null)
                {
                    Trace.WriteLine("Fail: FindBestMatch returned null.");
                    return false;
                }

                // Unlike the internal FindPlugin, this path validates the chosen item itself
                // before returning it.
                if (!Validate(bestComponent))
                {
                    return false;
                }

                ddkPath = DDKPath(componentNode);

                return true;
            }
            catch (Exception e)
            {
                Trace.WriteLine("FindPlugin failed: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// This function is called when we find a driver, but no matching component. 
        /// </summary>
        /// <param name="driverID">The driverID of the driver.</param>
        /// <param name="ddkPath">The path of the driver.</param>
        /// <returns>An XmlNode with all the required attributes for a generic driver.</returns>
        private XmlNode CreateGenericConfigurationItemNode(String driverID, String ddkPath)
        {
            XmlDocument genericConfigurationItemDoc = new XmlDocument();
            XmlNode genericConfigurationItemNode = null;
			
			Stream stream = null;
			
            try
            {
                // Template embedded in the assembly. Its first node must be the item element with
                // DriverID and DriverPath children, or the lines below throw.
                stream = this.GetType().Assembly.GetManifestResourceStream("GenericConfigurationItem.xml");
                genericConfigurationItemDoc.Load(stream);

                genericConfigurationItemNode = genericConfigurationItemDoc.FirstChild;

                genericConfigurationItemNode.SelectSingleNode("DriverID").InnerText = driverID;
                // DriverPath receives the ddkPath argument.
                genericConfigurationItemNode.SelectSingleNode("DriverPath").InnerText = ddkPath;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
                throw e;
            }
            finally
            {
                // Closed in finally, so the resource stream is released whether loading succeeds
                // or throws.
                if (stream != null)
                    stream.Close();
            }

            return genericConfigurationItemNode;
        }

        // If found, returns the DDKPath for the latest V1 DDK.
        // returns String.Empty when V1 DDK is not installed. This is not an error.
        private String FindDDKV1Path()
        {
            // Matches a directory whose last segment is V1, such as C:\DDK\V1, but not C:\DDK\V10
            // or C:\DDK\V1\sub.
            Regex regex = new Regex(@".*\\V1$");

            // Returns the first matching entry in m_ddkVersionDirs order.
            foreach (String ddkPath in m_ddkVersionDirs)
            {
                if (regex.Match(ddkPath) != Match.Empty)
                {
                    return ddkPath;
                }
            }

            // Didn't find a V1.
            return String.Empty;
        }
        #endregion

        #region Private methods
        private void InitializeXmlDoc()
        {
            // Replaces any earlier catalogue with an empty ItemList root; Add appends to
            // m_itemListNode afterwards.
            m_allPluginsDoc = new XmlDocument();
            XmlElement node = m_allPluginsDoc.CreateElement("ItemList");

            m_itemListNode = node;

            m_allPluginsDoc.AppendChild(node);
        }

        /// <summary>
        /// Copies every child of the certificate's item list into the catalogue, tagging each with
        /// DDKPath = ddkVersionDir and DriverPath = driverDir. Errors are logged and rethrown to
        /// the caller.
        /// </summary>
        private void Add(XmlDocument certDoc, String ddkVersionDir, String driverDir)
        {
            try {
                // In the signed layout, the item list sits inside the Signature's Object element
                // whose Id is DriverItems.
                XmlNode itemListNode = certDoc.SelectSingleNode("/sig:Signature/sig:Object[@Id=\"DriverItems\"]/cm:ItemList", m_NameSpaceManager);
                if (itemListNode != null)
                {
                    // Signed file.
                    Trace.WriteLine("Signed file.");
                }
                // Allow unsigned files to load, if the DDK is instaled with a developer license
                else if (this.m_Mode == 1)
                {
                    // Test for bad, unsigned file.
                    itemListNode = certDoc.SelectSingleNode("/cm:ItemList", m_NameSpaceManager);
                    // A bare ItemList root is accepted only in mode 1; a document with neither
                    // layout is rejected as corrupt.
                    if (itemListNode == null)
                    {
                        throw new Exception("Corrupt DriverCert.xml file");
                    }
                    Trace.WriteLine("Unsigned file.");
                }
                else
                {
                    // Outside mode 1 an unsigned certificate throws, so none of its items reach
                    // the catalogue.
                    throw new Exception("Unsigned file and no suitable DDK developer license -> skipped");
                }

                foreach (XmlNode xn in itemListNode)
                {
                    // Deep import into the catalogue document; the certificate document itself is
                    // left unchanged.
                    XmlNode driversInThisNode = m_allPluginsDoc.ImportNode(xn, true);

                    XmlNode node = m_allPluginsDoc.CreateElement("DDKPath");
                    node.InnerText = ddkVersionDir;
                    // These two children are what DDKPath(), DriverPath() and Validate read back
                    // later.
                    driversInThisNode.AppendChild(node);

                    node = m_allPluginsDoc.CreateElement("DriverPath");
                    node.InnerText = driverDir;
                    driversInThisNode.AppendChild(node);

                    m_itemListNode.AppendChild(driversInThisNode);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("Add failed: " + e.Message);
                throw e;
            }
        }

        /// <summary>
        /// Loads the certificate from the item's DriverPath directory and passes it to the document
        /// overload, which writes the flag through the pointer.
        /// </summary>
        unsafe private bool Validate(XmlNode componentNode, bool *wouldPassFullValidation)
        {
            XmlDocument certDoc;

            // DriverPath is the path for this driver.
            String driverDir = componentNode.SelectSingleNode("DriverPath").InnerText;

            // load cert file.

            String driverCertPath = System.IO.Path.Combine(driverDir, this.driverCertName);

            certDoc = new XmlDocument();
            certDoc.XmlResolver = null;
            // Load throws if DriverCert.xml is missing or malformed; this method does not catch
            // it.
            certDoc.Load(driverCertPath);

            return Validate(certDoc, driverDir, wouldPassFullValidation);
        }

        /// <summary>
        /// Checks that the certificate entries and the DLL and EXE files under driverDir match one
        /// to one, and that each file's SHA-1 is correct. It returns false on the first hard
        /// failure; in mode 1 it only clears *wouldPassFullValidation for leftover entries or bad
        /// hashes.
        /// </summary>
        unsafe private bool Validate(XmlDocument certDoc, String driverDir, Boolean *wouldPassFullValidation)
        {
            // Let's assume that the certificate would pass full validation, until we see reasons to disagree.
            *wouldPassFullValidation = true;

            Trace.WriteLine("QuareToImpl.Validate:");

            try
            {
                System.IO.FileInfo[] files;

                // With ignoreDDKLicense false, CheckXmlSignature returns true at once in mode 1,
                // so only the other modes actually verify the signature here.
                if (!this.CheckXmlSignature(certDoc, false))
                {
                    Trace.WriteLine("XML Validation failed.");
                    return false;
                }

                // Process document.
                XmlNode itemListNode = certDoc.SelectSingleNode("/sig:Signature/sig:Object[@Id=\"DriverItems\"]/cm:ItemList", m_NameSpaceManager);

                // Falls back to the unsigned layout in mode 1, as Add does.
                if (itemListNode == null && this.m_Mode == 1)
                {
                    itemListNode = certDoc.SelectSingleNode("/cm:ItemList", m_NameSpaceManager);
                }

                DirectoryInfo dir = new DirectoryInfo(driverDir);
                // The search is recursive, so files in subdirectories are checked too, each with
                // its own relative Path.
                files = dir.GetFiles("*.*", SearchOption.AllDirectories);

                Dictionary<string, string> driverInformation = new Dictionary<string, string>();

                // Remove any mangled files from our document.
                // If there are any left in the document, consider the document invalid.
                List<XmlNode> removeNodes = new List<XmlNode>();
                // Every child whose name contains Item starts out unaccounted for. Matched entries
                // are removed below, and any left over are entries with no file on disk.
                foreach (XmlNode n in itemListNode.ChildNodes)
                {
                    if (n.Name.Contains("Item"))
                    {
                        removeNodes.Add(n);
                    }
                }

                // Look for matching hashes in DriverCert.xml.
                Regex resourceFile = new Regex(@".RESOURCES.DLL$");
                foreach (FileInfo fileInfo in files)
                {
                    String fileName = fileInfo.Name;
                    // The name is upper-cased first, so Foo.resources.dll becomes
                    // FOO.RESOURCES.DLL and is skipped. The unescaped dots match any character.
                    if (resourceFile.Match(fileName.ToUpper(System.Globalization.CultureInfo.InvariantCulture)).Success)
                    {
                        // skip resources files (localized). If there is a failure in computed hash, must be file is localized it all will work OK.
                        Trace.WriteLine("Skipped resource dll: " + fileInfo.FullName);
                        continue;
                    }

                    // The extension comparison ignores case, so both .Dll and .EXE files are
                    // checked.
                    if (fileInfo.Extension.ToUpperInvariant() != ".DLL" && fileInfo.Extension.ToUpperInvariant() != ".EXE")
                    {
                        // skip non-dll, non-exe files.
                        Trace.WriteLine("Skipped: " + fileInfo.FullName);
                        continue;
                    }
                    Trace.WriteLine("Checking: " + fileInfo.FullName);

                    // first try to find a matching File Name and Path
                    // The rest of the fields derive from the file, so only "Name" and "Path" should be used
                    // to find the appropriate node.
                    String filePath = fileInfo.DirectoryName.Replace(driverDir, ".");
                    // Path is the directory relative to driverDir: a file directly in driverDir
                    // gives ".", and one in driverDir\sub gives ".\sub". The matching entry must
                    // also have a Hash child.
                    XmlNode matchingHashNode = itemListNode.SelectSingleNode(
                        "*[cm:Name=\"" + fileName + "\" and " +
                        "cm:Path=\"" + filePath + "\" and cm:Hash]", m_NameSpaceManager);

                    // If we couldn't find this file in the cert file then we don't know what this
                    // file is or when it was signed, therefore fail.
                    if (matchingHashNode == null)
                    {
                        Trace.WriteLine("Fail: " + fileInfo.FullName + " not found in DriverCert.xml.");
                        return false;
                    }

                    // Takes the Hash of the first matching entry; the file's computed hash must
                    // equal this value later.
                    String hashCode = matchingHashNode.SelectSingleNode("cm:Hash", m_NameSpaceManager).InnerText;

                    // Remember the expected hash of the file.
                    driverInformation.Add(fileInfo.FullName, hashCode);

                    // check each child node for the file.
                    // this will help us detect what needs to be removed from the document.
                    // It is also possible that there is more than one instance of any given
                    // signature / file name combination.
                    foreach (XmlNode matchingHashNode2 in
                        itemListNode.SelectNodes(
                        "*[cm:Name=\"" + fileName + "\" and " +
                        "cm:Path=\"" + filePath + "\" and " +
                        "cm:Hash=\"" + hashCode + "\"]", m_NameSpaceManager))
                    {

                        // if we can't find a matc for the node in our current
                        // node list then we have an extra hash and therefore an
                        // invalid package.
                        if (!removeNodes.Remove(matchingHashNode2))
                        {
                            // Reached when a matching entry is not in removeNodes, either because
                            // it was already removed or because its element name lacks Item.
                            Trace.WriteLine("Fail: " + fileInfo.FullName + " not found in DriverCert.xml.");
                            return false;
                        }
                    }
                }

                // We may not have found all the files in the driver directory.
                // If this is allowed in this operation mode then we set a flag that
                // the driver would not pass full cert file validation.
                if (removeNodes.Count > 0)
                {
                    // Outside mode 1, entries with no matching file make validation fail.
                    if (this.m_Mode != 1)
                    {
                        Trace.WriteLine("Fail: Nodes left in DriverCert.xml.");
                        return false;
                    }
                    else
                    {
                        *wouldPassFullValidation = false;
                    }
                }

                // Now we have a list (driverInformation) of the hashed values and file paths that we
                // got out of the DriverCert.xml file.
                // Check the files we just hashed.
                foreach (FileInfo fileInfo in files)
                {
                    // If this file wasn't hashed (resource DLL)
                    // skip it.
                    if (resourceFile.Match(fileInfo.Name.ToUpper(System.Globalization.CultureInfo.InvariantCulture)).Success)
                        continue;

                    // skip non-dll, non-exe files.
                    if (fileInfo.Extension.ToUpperInvariant() != ".DLL" && fileInfo.Extension.ToUpperInvariant() != ".EXE")
                    {
                        continue;
                    }

                    // Every file that passes the same two filters was added to driverInformation
                    // in the first loop, so this lookup finds it.
                    String hashCode = driverInformation[fileInfo.FullName];
                    if (!ValidateHash(fileInfo.FullName, hashCode))
                    {
                        // Outside mode 1 a wrong or empty hash fails validation; in mode 1 it only
                        // clears the flag.
                        if (this.m_Mode != 1)
                        {
                            Trace.WriteLine("Fail: " + fileInfo.FullName + " not valid.");
                            return false;
                        }
                        else
                        {
                            *wouldPassFullValidation = false;
                        }
                    }
                }

                Trace.WriteLine("Success.");
                return true;
            }
            catch (Exception e)
            {
                Trace.WriteLine("Validate failed: " + e.Message);
                throw e;
            }
        }

        private bool ValidateHash(String file, String hashCode)
        {
            // An empty expected hash never matches, and because of the short-circuit the file is
            // not even hashed then.
            if (hashCode != String.Empty && CalculateHash(file) == hashCode)
            {
                return (true);
            }
            else
            {
                return (false);
            }
        }

        private String CalculateHash(String file)
        {
			System.IO.FileInfo fileInfo = new System.IO.FileInfo(file);
			System.IO.FileStream fileStream;
            // hashObject contains our SHA-1 hashing object. 
			SHA1CryptoServiceProvider hashObject = new SHA1CryptoServiceProvider();

            fileStream = fileInfo.OpenRead();

            try
            {
                // BitConverter.ToString gives uppercase hex pairs joined by hyphens, such as
                // "3F-A0-..." with 20 pairs for SHA-1. Hash values in DriverCert.xml must use
                // exactly this form, since ValidateHash compares strings.
                return BitConverter.ToString(hashObject.ComputeHash(fileStream));
            }
            finally
            {
                // Disposed in finally, so the file is released even if hashing throws.
                fileStream.Dispose();
            }
        }

        /// <summary>
        /// Accepts a certificate whose ItemList/MinVersion is missing or at most
        /// CURRENT_CERTIFICATE_VERSION. For example, "2" passes, while "3" and non-integer text
        /// such as "2.1" fail.
        /// </summary>
        private bool CheckVersion(XmlDocument driverItemDocument)
        {
            // Get driverItem.
            XmlNode minVersion = driverItemDocument.SelectSingleNode("//ItemList/MinVersion", m_NameSpaceManager);

            // None existant version attribute equals to supported.
            if (minVersion == null)
            {
                Trace.WriteLine("Not versioned certificate file. It will be considered as supported.");
                return true;
            }

            int version;

            if (int.TryParse(minVersion.InnerText, out version))
            {
                return (version <= CURRENT_CERTIFICATE_VERSION);
            }

            return false;
        }

        /// <summary>
        /// Returns true unless the first DriverItem's RequestedRuntime text is exactly CLRCore; a
        /// missing element also gives true.
        /// </summary>
        private bool CheckRuntime(XmlDocument driverItemDocument)
        {
            // Get driverItem.
            XmlNode runtimeNode = driverItemDocument.SelectSingleNode("//ItemList/DriverItem/RequestedRuntime", m_NameSpaceManager);

            return !IsCoreDriver(runtimeNode);
        }

        /// <summary>
        /// Verifies the first Signature element against the RSA public key embedded as
        /// PublicKey.xml, and returns false when there is no Signature element. U1 marshals the
        /// bool as a single byte for native callers.
        /// </summary>
        public bool CheckXmlSignature(XmlDocument driverItemDocument, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool ignoreDDKLicense)
        {
			Stream stream = null;
			Exception innerException = null;
            string publicKey = null;
            // In mode 1 the check is skipped unless the caller sets ignoreDDKLicense; Validate
            // passes false.
            if ((this.m_Mode == 1) && !ignoreDDKLicense)
                return true;

            //
            // Read in the public key from the embedded resource.
            //
            publicKey = String.Empty;

            try
            {
                // GetManifestResourceStream returns null when no resource has this name. The
                // StreamReader constructor then throws, and the catch logs and rethrows that
                // exception.
                stream = this.GetType().Assembly.GetManifestResourceStream("PublicKey.xml");
                using (StreamReader reader = new StreamReader(stream))
                {
                    publicKey = reader.ReadToEnd();
                }
            }
            catch (Exception e)
            {
                innerException = e;
                Trace.WriteLine(innerException.Message);
                throw innerException;
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                    stream.Dispose();
                }
            }

            //
            // Initialize the RSA provider with the public key.
            //
            RSA rsaKey = RSA.Create();
            // PublicKey.xml must hold RSA key XML in the form ToXmlString produces, or
            // FromXmlString throws.
            rsaKey.FromXmlString(publicKey);
            
            //
            // Create a new SignedXml object.
            //
            SignedXml signedXml = new SignedXml();

            // Load Signature nodes.
            XmlNodeList nodeList = driverItemDocument.GetElementsByTagName("Signature");

            // At least one signature has to exist.
            if (nodeList.Count == 0)
                return false;

            // Load signature.
            signedXml.LoadXml((XmlElement)nodeList[0]);

            // Check signature.
            return signedXml.CheckSignature(rsaKey);
        }
        #endregion

        #region Private helper methods
        /// <summary>
        /// Reads the DriverID child's text. Like the accessors below, it throws when the child is
        /// missing, because SelectSingleNode then returns null.
        /// </summary>
        internal String DriverID(XmlNode node)
        {
            return node.SelectSingleNode("DriverID").InnerText;
        }

        internal String DDKVersion(XmlNode node)
        {
            return node.SelectSingleNode("DDKVersion").InnerText;
        }

        internal bool IsCoreDriver(XmlNode runtimeNode)
        {
            // Requires an exact match on CLRCore; null means there is no RequestedRuntime element
            // and counts as not core.
            return runtimeNode != null && runtimeNode.InnerText.CompareTo("CLRCore") == 0;
        }

        internal String MinimumDDKVersion(XmlNode node)
        {
            // The MinimumDDKVersion element must exist. When its text is empty, DDKVersion is used
            // instead, so an empty value with a DDKVersion of 2.0 gives 2.0.
            String minimumDDKVersion = node.SelectSingleNode("MinimumDDKVersion").InnerText;
            if (minimumDDKVersion == String.Empty)
            {
                minimumDDKVersion = node.SelectSingleNode("DDKVersion").InnerText;
            }

            return minimumDDKVersion;
        }

        internal String AssemblyVersion(XmlNode node)
        {
            return node.SelectSingleNode("AssemblyVersion").InnerText;
        }

        internal String DDKPath(XmlNode node)
        {
            return node.SelectSingleNode("DDKPath").InnerText;
        }

        internal String DriverPath(XmlNode node)
        {
            return node.SelectSingleNode("DriverPath").InnerText;
        }

        internal String Name(XmlNode node)
        {
            return node.SelectSingleNode("Name").InnerText;
        }

        internal String ItemClass(XmlNode node)
        {
            // This union XPath returns whichever of a Class or ItemClass child comes first in
            // document order.
            return node.SelectSingleNode("Class|ItemClass").InnerText;
        }

        internal bool HaveDeveloperLicense
        {
            // Mode 1 is what this property reports as a developer license.
            get { return (this.m_Mode == 1); }
        }

        // When we have more than one driver item, this function will select newest version.
        private XmlNode FindNewestPlugin(XmlNodeList componentNodes)
        {
            if (componentNodes.Count == 0)
            {
                return null;
            }

            if (componentNodes.Count == 1)
            {
                return componentNodes[0];
            }

            XmlNode newestComponentCandidate = null;
            Version newestCandidateVersion = null;

            // AssemblyVersion values are compared as Version objects, so 1.0.10 beats 1.0.9. Ties
            // keep the earlier node, because only a strictly greater version replaces it.
            foreach (XmlNode candidate in componentNodes)
            {
                if (newestComponentCandidate == null)
                {
                    newestComponentCandidate = candidate;
                    // new Version throws on text such as "1" or "abc", and the caller's catch then
                    // ends the whole lookup.
                    newestCandidateVersion = new Version(AssemblyVersion(candidate));
                }
                else
                {
                    Version candidateVersion = new Version(AssemblyVersion(candidate));
                    if (candidateVersion > newestCandidateVersion)
                    {
                        newestComponentCandidate = candidate;
                        newestCandidateVersion = candidateVersion;
                    }
                }
            }

            return newestComponentCandidate;
        }

        // When we have more than one driver item, this function will select the one that most closely
        // matches the driver it is matching.
        private XmlNode FindBestMatch(XmlNodeList componentNodes, XmlNode driverNode)
        {
            if (componentNodes.Count == 0)
            {
                return null;
            }

            if (componentNodes.Count == 1)
            {
                return componentNodes[0];
            }

            // Driver fields are compared as plain strings, so 2.0 and 2.0.0 count as different.
            String driverDDKVersion = driverNode.SelectSingleNode("DDKVersion").InnerText;
            String driverAssemblyVersion = driverNode.SelectSingleNode("AssemblyVersion").InnerText;
            String driverMinDDKVersion = MinimumDDKVersion(driverNode);

            // Rank each driver
            List<ComponentRanking> rankings = new List<ComponentRanking>();
            foreach (XmlNode componentNode in componentNodes)
            {
                // A component gets one point each for an equal DDKVersion, AssemblyVersion and
                // MinimumDDKVersion, giving 0 to 3. For example, one that matches the driver's DDK
                // versions but not its assembly version scores 2.
                int ranking = 0;

                if (driverDDKVersion == DDKVersion(componentNode))
                    ranking++;

                if (driverAssemblyVersion == AssemblyVersion(componentNode))
                    ranking++;

                if (driverMinDDKVersion == MinimumDDKVersion(componentNode))
                    ranking++;

                rankings.Add(new ComponentRanking(componentNode, ranking));
            }

            // Sort is ascending by Ranking through ComponentRanking.CompareTo, so the last entry
            // has the highest score. List.Sort is not stable, so among equal scores the chosen
            // node does not follow input order.
            rankings.Sort();
            return rankings[rankings.Count - 1].Node;
        }

        private bool VersionMatch(XmlNode componentNode, String currentDDKVersion)
        {
            String minimumDDKVersionString = MinimumDDKVersion(componentNode);

            // Version needs at least major.minor; a string like "2" throws, and the caller treats
            // that as a failed item.
            Version minimumDDKVersion = new Version(minimumDDKVersionString);
            Version currentVersion = new Version(currentDDKVersion);
            // The majors must be equal and the current version at least the minimum. With minimum
            // 2.1, current 2.3 passes, 2.0 fails as too old, and 3.0 fails on the major.
            if ((minimumDDKVersion.Major == currentVersion.Major) && (currentVersion >= minimumDDKVersion))
            {
                Trace.WriteLine(componentNode.SelectSingleNode("Name").InnerText +  ", MinimumDDKVersion=" + minimumDDKVersionString + " passed.");
                return true;
            }

            Trace.WriteLine(componentNode.SelectSingleNode("Name").InnerText + ", MinimumDDKVersion=" + minimumDDKVersionString + " cannot be loaded.");
            return false;
        }

        // Add more info to our document based on what we know about what we've seen in the assembly.        
        private bool AddDriverInfo(XmlNode driverNode)
        {
            try
            {
                // Loads the driver assembly from its DriverPath and Name; a load failure makes the
                // method return false.
                Assembly driverAssembly = Assembly.LoadFrom(System.IO.Path.Combine(DriverPath(driverNode), Name(driverNode)));

                // all we care about is everything before the last ., should be namespace.
                String driverClass = ItemClass(driverNode);
                // Keeps the text before the last dot, so Vendor.Serial.PortDriver gives
                // Vendor.Serial. A class name with no dot makes LastIndexOf return -1 and
                // Substring throw.
                driverClass = driverClass.Substring(0, driverClass.LastIndexOf('.'));

                // Create a ResourceManager object.
                ResourceManager rm = new ResourceManager(driverClass + ".DriverInfo", driverAssembly);

                // Reads the resource set Vendor.Serial.DriverInfo in that example. A missing
                // FriendlyName key gives null text, while a missing resource set throws and the
                // method returns false.
                XmlNode friendlyNode = driverNode.OwnerDocument.CreateElement("FriendlyName");
                friendlyNode.InnerText = rm.GetString("FriendlyName");
                driverNode.AppendChild(friendlyNode);

                XmlNode manufacturerNode = driverNode.OwnerDocument.CreateElement("DeviceManufacturer");
                manufacturerNode.InnerText = rm.GetString("DeviceManufacturer");
                driverNode.AppendChild(manufacturerNode);

                // Grab manufacturer subgroups.
                String engNode = "";
                // The plain ManufacturerSubgroup key is optional; on error the empty string is
                // kept, so one Subgroup element is always appended for it.
                try
                {
                    engNode = rm.GetString("ManufacturerSubgroup");
                }
                catch (Exception)
                {
                }

                XmlNode subgroupNode = driverNode.OwnerDocument.CreateElement("Subgroup");
                subgroupNode.InnerText = engNode;
                driverNode.AppendChild(subgroupNode);

                // Indexed keys from ManufacturerSubgroup1 upward are read until the first missing
                // one or up to 19; each value found adds another Subgroup element.
                for (int i = 1; i < MAX_NUMBER_OF_SUBGROUPS; i++)
                {
                    try
                    {
                        engNode = rm.GetString("ManufacturerSubgroup" + i.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        if (engNode == null)
                            break;

                        subgroupNode = driverNode.OwnerDocument.CreateElement("Subgroup");
                        subgroupNode.InnerText = engNode;

                        driverNode.AppendChild(subgroupNode);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("AddDriverInfo failed: " + e.Message);
                return false;
            }

            return true;
        }
        #endregion
    }
}
