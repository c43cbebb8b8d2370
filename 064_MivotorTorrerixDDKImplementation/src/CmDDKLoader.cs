/*
 * Finds driver assemblies under the Drivers folder beside the loader assembly, merges the item
 * entries of each folder's DriverCert.xml into one in-memory ItemList document, and creates driver
 * objects from it. The lookup methods build that document through Initialize on first use, pick
 * one entry by driver type and DriverID (newest AssemblyVersion, or best key-value match), and
 * then re-check that entry's folder against its certificate before returning it. Each stored entry
 * gets appended DDKPath and DriverPath elements, which lets CreateInstance load the assembly from
 * the entry's XML alone. Validation pairs an RSA XML signature check against an embedded public
 * key with per-file SHA-1 hashes, and HaveDeveloperLicense skips both.
 */
#define TRACE

using System;
using System.Collections.Generic;
using System.Security.Cryptography.Xml;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.Xml;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;

namespace Mivotor.Torrerix.DDK.Implementation
{
	/// <summary>
	/// This is the implementation for part of the CmDDK. It takes
	/// care of finding, installing and creating components.
	/// Loader finds drivers in the "Drivers" subfolder of the path where this assembly
	/// is installed:
	/// INSTALLED_PATH\Drivers\Driver1Name\DriverCert.xml
	/// INSTALLED_PATH\Drivers\Driver1Name\XdrEnable.dll
	/// INSTALLED_PATH\Drivers\Driver1Name\SomeOtherAssemblies.dll
	/// INSTALLED_PATH\Drivers\Driver2Name\DriverCert.xml
	/// INSTALLED_PATH\Drivers\Driver2Name\AnAssembly.dll
	/// </summary>
	public class CmDDKLoader : ICmDDKLoader
	{
		#region Constants
		/// <summary>
		/// Default driver certificate file name.
		/// The file is normally located at DDKPATH\DRIVERFOLDER\DriverCert.xml.
		/// </summary>
		private const string driverCertName = "DriverCert.xml";
		#endregion
		
		#region Fields

		/// <summary>
		/// Boolean flag will be set to true after the first call to Initialize().
		/// </summary>
		private bool m_Initialized;

		/// <summary>
		/// A member to store the data of all components that were registered.
		/// </summary>
		private XmlDocument m_allPluginsDoc;
		
		/// <summary>
		/// The root node of the m_allPluginsDoc document.
		/// </summary>
		private XmlNode m_itemListNode;
		
		/// <summary>
		/// A manager to access "sig" and "cm" namespaces.
		/// </summary>
		private XmlNamespaceManager m_NameSpaceManager;
		
		/// <summary>
		/// Driver mode.
		/// </summary>
		private int m_Mode = CM_DDK_Developer;
		
		/// <summary>
		/// Developer mode value.
		/// </summary>
		private const int CM_DDK_Developer = 1;
		
		/// <summary>
		/// Logger object to log errors while loading.
		/// </summary>
		private IDDKLogger m_Logger;
		
		#endregion

		#region Constructor

		/// <summary>
		/// Loader constructor.
		/// </summary>
		/// <param name="logger">An IDDKLogger implementation used to log any exceptions during load process.</param>
		public CmDDKLoader(IDDKLogger logger)
		{
			// The sig prefix maps to the W3C XML digital signature namespace and cm is the prefix
			// used for item elements; every certificate query in Add and Validate depends on both
			// prefixes being registered here.
			m_NameSpaceManager = new XmlNamespaceManager(new NameTable());
			m_NameSpaceManager.AddNamespace("sig", "http://www.w3.org/2000/09/xmldsig#");
			m_NameSpaceManager.AddNamespace("cm", "");
			m_Logger = logger;

		}

		/// <summary>
		/// Default constructor that creates an instance of the loader with the DummyLogger.
		/// </summary>
		public CmDDKLoader(): this(new DummyLogger()) {}
		#endregion
		
		#region public Methods
		/// <summary>
		/// Create an instance of a driver object using an xml node.
		/// </summary>
		/// <param name="componentXml">An xml string for a driver.</param>
		/// <returns>Instance to the driver object.</returns>
		public object CreateInstance(string componentXml)
		{
			Trace.WriteLine("CmDDKLoader.CreateInstance: " + componentXml);

			try
			{
				// Parses one driver entry, typically the OuterXml of a node from the aggregate
				// ItemList, so it must already contain the DriverPath element that Add appended;
				// with XmlResolver set to null no external resources are resolved while parsing.
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				doc.LoadXml(componentXml);
				// FirstChild is taken as the entry element, so the string must begin directly with
				// it; an XML declaration or leading comment would be selected instead.
				XmlNode node = doc.FirstChild;
				// The assembly file is DriverPath joined with Name, e.g. DriverPath
				// C:\App\Drivers\Pump and Name XdrEnable.dll give
				// C:\App\Drivers\Pump\XdrEnable.dll.
				string driverFullName = Path.Combine(DriverPath(node), Name(node));
				Trace.WriteLine("Loading: " + driverFullName);
				Assembly asm = Assembly.LoadFrom(driverFullName);
				if (asm == null)
				{
					Trace.WriteLine("Fail: Assembly.LoadFrom returned null.");
					m_Logger.LogDDKMessage(LogLevel.RED,
					                       "DDK:Loader",
					                       "Fail: Assembly.LoadFrom(" + driverFullName + ") returned null.",
					                       false);
					return null;
				}

				// The type name comes from the Class or ItemClass child; when the assembly has no
				// such type CreateInstance returns null and the failure is logged below.
				object obj = asm.CreateInstance(ItemClass(node));

				if (obj != null)
				{
					Trace.WriteLine("Success.");
					return obj;
				}
				Trace.WriteLine("Fail: Assembly.CreateInstance returned null.");
				m_Logger.LogDDKMessage(LogLevel.RED,
				                       "DDK:Loader",
				                       "Fail: Assembly.CreateInstance returned null.",
				                       false);
			}
			catch (XmlException e)
			{
				// Malformed componentXml is caught ahead of the general handler so the trace names
				// the XML as the cause; missing elements, absent files and load errors go to the
				// general handler, and every failure path returns null instead of throwing.
				Trace.WriteLine("Fail: Could not load componentXml.");
				Trace.WriteLine(e.ToString());
				
				m_Logger.LogDDKException("DDK:Loader", e);
			}
			catch (Exception e)
			{
				Trace.WriteLine("Fail: Could not load assembly/type.");
				Trace.WriteLine(e.ToString());
				
				m_Logger.LogDDKException("DDK:Loader", e);
			}
			return null;
		}

		/// <summary>
		/// Create an instance of a driver object by type and driver ID.
		/// </summary>
		/// <param name="type">Driver type to find.</param>
		/// <param name="driverID">Driver ID that identifies the driver to load.</param>
		/// <returns>Instance to the driver object of the specified type or null if the driver was not found.</returns>
		public object CreateInstance(string type, string driverID)
		{
			// Search for appropriate driver.
			XmlNode componentNode;
			// FindPlugin fills ddkPath, but only the selected node is used here.
			string ddkPath = string.Empty;
			
			// FindPlugin builds the catalogue on first use, picks the newest matching entry and
			// validates its folder, so an instance is only created from an entry that passed those
			// steps.
			if (FindPlugin(out componentNode, ref ddkPath, type, driverID))
			{
				return CreateInstance(componentNode.OuterXml);
			}
			m_Logger.LogDDKMessage(LogLevel.RED,
			                       "DDK:Loader",
			                       "Plugin for type " + type + " and driverID " + driverID + " not found",
			                       false);
			return null;
		}
		#endregion

		#region Private methods
		
		#region Initialization and loading of plugins
		/// <summary>
		/// Initialize the Loader.
		/// Browse all driver folders and load their drivers.
		/// </summary>
		private void Initialize(bool doValidation)
		{
			// The catalogue is built once per loader; later calls return at once, so drivers added
			// to disk afterwards are not seen by this instance.
			if (m_Initialized)
				return;

			Trace.WriteLine("CmDDKLoader.Initialize:");
			Trace.WriteLine(HaveDeveloperLicense ? "Developer" : "SignedOnly");


			try
			{
				// Create/Initialize the member doc.
				InitializeXmlDoc();

				// Find the loader directory.
				string loaderPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
				
				// Browse all files with filename DriverCert.xml
				// starting at the loaderPath\Drivers directory.
				foreach (string driverDir in Directory.GetDirectories(
				                                                      Path.Combine(loaderPath, "Drivers"),
				                                                      "*.*",
				                                                      SearchOption.AllDirectories))
				{
					// Directories come from a recursive search, so every nested folder under
					// Drivers is visited; a failure in one folder is only traced, that folder is
					// skipped and the scan continues.
					try
					{
						// GetFiles searches only this folder itself, so each visited folder adds
						// at most its own DriverCert.xml.
						foreach (string f in Directory.GetFiles(driverDir, driverCertName))
						{
							Trace.WriteLine("Reading: " + f);
							XmlDocument doc = new XmlDocument();
							doc.XmlResolver = null;
							doc.Load(f);
							// With doValidation false, as FindPlugin and FindBestPlugin pass it,
							// every certificate is added unchecked and validation waits until a
							// specific entry is chosen.
							if (!doValidation || Validate(doc, Path.GetDirectoryName(f)))
							{
								// The loader directory is stored as DDKPath and the certificate's
								// folder as DriverPath on each imported entry.
								Add(doc, loaderPath, Path.GetDirectoryName(f));
								Trace.WriteLine("Success.");
							}
						}
					}
					catch (Exception ex)
					{
						Trace.WriteLine("No DriverCert.xml in " + driverDir + ":" + ex.Message);
					}
				}
				// Set only after the whole scan finishes; if the Drivers folder cannot be listed,
				// the exception is rethrown with the flag still false, so the next call rebuilds
				// the document from scratch.
				m_Initialized = true;
			}
			catch (Exception e)
			{
				Trace.WriteLine("Initialize failed: " + e.Message);
				throw;
			}
		}
		
		/// <summary>
		/// Creates m_allPluginsDoc and sets m_itemListNode.
		/// </summary>
		private void InitializeXmlDoc()
		{
			// Replaces any earlier document, so a retried initialization starts from an empty
			// ItemList instead of appending duplicate entries.
			m_allPluginsDoc = new XmlDocument();
			m_itemListNode = m_allPluginsDoc.CreateElement("ItemList");
			m_allPluginsDoc.AppendChild(m_itemListNode);
		}

		/// <summary>
		/// Add certificate document to the plugin document.
		/// </summary>
		/// <param name="certDoc">Driver certificate.</param>
		/// <param name="ddkVersionDir">Directory of the loader.</param>
		/// <param name="driverDir">Driver directory.</param>
		private void Add(XmlDocument certDoc, string ddkVersionDir, string driverDir)
		{
			try
			{
				// A signed certificate keeps its items in the signature's Object element with Id
				// DriverItems; a plain ItemList root is accepted only while HaveDeveloperLicense
				// is true.
				XmlNode itemNode = certDoc.SelectSingleNode(
				                                            "/sig:Signature/sig:Object[@Id=\"DriverItems\"]/cm:ItemList",
				                                            m_NameSpaceManager);
				if (null != itemNode)
				{
					Trace.WriteLine("Signed file.");
				}
				else if (HaveDeveloperLicense)
				{
					itemNode = certDoc.SelectSingleNode("/cm:ItemList", m_NameSpaceManager);
					Trace.WriteLine("Unsigned file.");
				}

				// Each child of the certificate's ItemList becomes one catalogue entry; ImportNode
				// with a deep copy is needed because nodes cannot move between XmlDocument
				// instances.
				foreach (XmlNode node in itemNode)
				{
					XmlNode n = m_allPluginsDoc.ImportNode(node, true);

					// To "glue" the data to the driver path, we add a node with the info.
					XmlNode ddkNode = m_allPluginsDoc.CreateElement("DDKPath");
					// Appending the paths lets later steps find the assembly and its certificate
					// from the entry alone, with no link back to the certificate file.
					ddkNode.InnerText = ddkVersionDir;
					n.AppendChild(ddkNode);

					XmlNode dirNode = m_allPluginsDoc.CreateElement("DriverPath");
					dirNode.InnerText = driverDir;
					n.AppendChild(dirNode);

					Debug.Assert(null != m_itemListNode);
					m_itemListNode.AppendChild(n);
				}
			}
			catch (Exception e)
			{
				// Rethrown so that Initialize's per-folder handler traces it and skips this
				// folder.
				Trace.WriteLine("Add failed: " + e.Message);
				throw;
			}
		}

		/// <summary>
		/// Validates the driver in the given driver directory.
		/// </summary>
		/// <param name="certDoc">Driver certificate.</param>
		/// <param name="driverDir">Driver directory.</param>
		/// <returns>true if the driver was validated successfully, otherwise false.</returns>
		private bool Validate(XmlDocument certDoc, string driverDir)
		{
			Trace.WriteLine("CmDDKLoader.Validate:");

			// The driver is valid if
			// the xml signature of driverCert.xml is correct,
			// every dll/exe in the driver folder has a matching entry in driverCert.xml and
			// the hash of each of these files matches the hash in driverCert.xml.
			try
			{
				// validate xml signature.
				if (!CheckXmlSignature(certDoc))
				{
					Trace.WriteLine("XML Validation failed.");
					return false;
				}
			
				// Items are read from the same locations as in Add, so a folder is checked against
				// exactly the entries that Add imported from it.
				XmlNode itemNode =
					certDoc.SelectSingleNode(
						"/sig:Signature/sig:Object[@Id=\"DriverItems\"]/cm:ItemList",
					    m_NameSpaceManager);

				if ((null == itemNode) && (HaveDeveloperLicense))
				{
					itemNode = certDoc.SelectSingleNode("/cm:ItemList", m_NameSpaceManager);
				}

				DirectoryInfo diFolder = new DirectoryInfo(driverDir);
				// Every file below the driver folder, subfolders included, is examined.
				FileInfo[] files = diFolder.GetFiles("*.*", SearchOption.AllDirectories);
				
				Dictionary<string, string> fileHashs = new Dictionary<string, string>();
				
				// Parallelly generated list of unchecked nodes.
				List<XmlNode> uncheckedNodes = new List<XmlNode>();
				// uncheckedNodes starts with every certificate entry; each matched file removes
				// its entries, so whatever remains afterwards are entries with no file on disk.
				foreach (XmlNode nodeTemp in itemNode.ChildNodes)
				{
					uncheckedNodes.Add(nodeTemp);
				}
				
				// The dots are unescaped and match any character; applied to the upper-cased name,
				// the pattern skips satellite assemblies such as Driver.resources.dll, which need
				// no certificate entry.
				Regex regexResDll = new Regex(".RESOURCES.DLL$");
				foreach (FileInfo fi in files)
				{
					// The name keeps its on-disk case, and the XPath comparison below is
					// case-sensitive, so the certificate's Name must match exactly.
					string upperFileName = fi.Name;
					if (regexResDll.Match(upperFileName.ToUpper(System.Globalization.CultureInfo.InvariantCulture)).Success)
					{
						Trace.WriteLine("Skipped resource dll: " + fi.FullName);
						continue;
					}
					// Check dlls and exes only.
					if (fi.Extension.ToUpperInvariant() != ".DLL" && fi.Extension.ToUpperInvariant() != ".EXE")
					{
						Trace.WriteLine("Skipped: " + fi.FullName);
						continue;
					}
					
					Trace.WriteLine("Checking: " + fi.FullName);

					// Find path specific part.
					string pathNode = fi.DirectoryName.Replace(driverDir, ".");

					// Make sure that there is a matching driverCert entry.
					XmlNode driverItemItemNode =
						itemNode.SelectSingleNode(
							"*[cm:Name=\"" + upperFileName + "\" and cm:Path=\"" + pathNode + "\" and cm:Hash]",
						    m_NameSpaceManager);
					// pathNode is the file's folder relative to driverDir: a file directly in
					// C:\D\Pump gives "." and one in C:\D\Pump\x64 gives ".\x64"; without an entry
					// having that Name, that Path and a Hash child, the whole folder is rejected.
					if (driverItemItemNode == null)
					{
						Trace.WriteLine("Fail: " + fi.FullName + " not found in DriverCert.xml.");
						return false;
					}
					
					// The first matching entry's Hash text is kept per full path for the hashing
					// pass below.
					string hashCode = driverItemItemNode.SelectSingleNode("cm:Hash", m_NameSpaceManager).InnerText;
					fileHashs.Add(fi.FullName, hashCode);
					
					// Remove nodes of corresponding fi in the parallel list of unchecked nodes.
					XmlNodeList wantedNodes =
						itemNode.SelectNodes(
							"*[cm:Name=\"" + upperFileName + "\" and cm:Path=\"" + pathNode + "\" and cm:Hash=\"" +
						    hashCode + "\"]",
						    m_NameSpaceManager);
					// All entries with the same Name, Path and that Hash are removed from
					// uncheckedNodes; if one was already removed by an earlier file, the folder
					// fails.
					foreach (XmlNode wantedNode in wantedNodes)
					{
						if (!uncheckedNodes.Remove(wantedNode))
						{
							Trace.WriteLine("Fail: " + fi.FullName + " not found in DriverCert.xml.");
							return false;
						}
					}
				}
				
				// Have nodes left unchecked.
				if (!HaveDeveloperLicense && (uncheckedNodes.Count > 0))
				{
					Trace.WriteLine("Fail: Nodes left in DriverCert.xml.");
					return false;
				}
				
				// Hashing is a second pass that runs only after every file has an entry and,
				// outside developer mode, no entry is left over, so failing folders are never
				// read; the filters repeat the first pass so the dictionary has a key for every
				// file that reaches the lookup.
				foreach (FileInfo fi in files)
				{
					string upperFileName = fi.Name;
					if (regexResDll.Match(upperFileName.ToUpper(System.Globalization.CultureInfo.InvariantCulture)).Success)
					{
						continue;
					}
					// Validate dlls and exes only.
					if (fi.Extension.ToUpperInvariant() != ".DLL" && fi.Extension.ToUpperInvariant() != ".EXE")
					{
						continue;
					}
				
					// Validate hashcode.
					string hashChecked = fileHashs[fi.FullName];
					// In developer mode ValidateHash reports success without reading the file.
					if (!ValidateHash(fi.FullName, hashChecked))
					{
						Trace.WriteLine("Fail: " + fi.FullName + " not valid.");
						return false;
					}
				}				
				Trace.WriteLine("Success.");
				return true;
			}
			catch (Exception e)
			{
				// Any exception, such as an unreadable file, is rethrown; FindPlugin and
				// FindBestPlugin catch it and return false.
				Trace.WriteLine("Validate failed: " + e.Message);
				throw;
			}
		}

		/// <summary>
		/// Validate the driver described by the componentNode.
		/// </summary>
		/// <param name="componentNode">Driver node.</param>
		/// <returns>true if the driver was validated successfully, otherwise false.</returns>
		private bool Validate(XmlNode componentNode)
		{
			// DriverCert.xml is read again from the entry's DriverPath, so validation uses the
			// certificate now on disk, not the copy imported into the catalogue.
			string driverPath = DriverPath(componentNode);
			string driverCert = Path.Combine(driverPath, driverCertName);
			XmlDocument certDoc = new XmlDocument();
			certDoc.XmlResolver = null;
			certDoc.Load(driverCert);
			return Validate(certDoc, driverPath);
		}

		/// <summary>
		/// Helper function to compare with driverCert string.
		/// This function is called in the Validate function.
		/// </summary>
		/// <param name="file">File to check.</param>
		/// <param name="hashCode">Expected hash code.</param>
		/// <returns>true if the hash of the file matches the hash code, otherwise false.</returns>
		private bool ValidateHash(string file, string hashCode)
		{
			if (HaveDeveloperLicense)
			{
				Trace.WriteLine("Developer license, hashcode validation skipped.");
				return true;
			}
			// An empty expected hash always fails; otherwise the stored text must equal
			// CalculateHash's output exactly.
			return ((hashCode != string.Empty) && (CalculateHash(file) == hashCode));
		}
		#endregion
		#region Digital signature
		
		private static string CalculateHash(string file)
		{
			// Streams the file through SHA-1; BitConverter.ToString renders the 20 digest bytes as
			// upper-case hex pairs separated by hyphens, and certificate Hash values are compared
			// against that exact text.
			FileInfo inFile = new FileInfo(file);
			SHA1CryptoServiceProvider sha = new SHA1CryptoServiceProvider();
			using (FileStream fs = inFile.OpenRead())
			{
				return BitConverter.ToString(sha.ComputeHash(fs));
			}
		}


		/// <summary>
		/// Checks XML digital signature.
		/// Important: Xml signature does NOT mean that the assemblies are ok!
		/// Xml signature only guarantees that the Xml string of your driverCert.xml file is not manipulated.
		/// The assemblies are validated by the hash code validation in Validate.
		/// </summary>
		public bool CheckXmlSignature(
			XmlDocument driverItemDocument)
		{
			// In developer mode the signature is never checked and the method returns true.
			if (HaveDeveloperLicense)
			{
				Trace.WriteLine("Developer license, xml validation skipped.");
				return true;
			}

			string publicKeyXml = string.Empty;

			Stream file = null;

			try
			{
				// The public key is an RSA key in XML form embedded as a manifest resource of this
				// assembly; a missing resource or a read error is traced and rethrown.
				file = this.GetType().Assembly.GetManifestResourceStream ("Mivotor.Chromeleon.DDK.Implementation.PublicKey.xml");
				using (StreamReader sr = new StreamReader(file))
				{
					publicKeyXml = sr.ReadToEnd();
				}
			}
			catch (Exception e)
			{
				Trace.WriteLine(e.Message);
				throw;
			}
			finally
			{
				// Closes the stream even when the reader was never created.
				if (null != file)
					file.Close();
			}

			// Create a new RSA object from the public key.
			RSA pubKey = RSA.Create();
			pubKey.FromXmlString(publicKeyXml);
			SignedXml signedXml = new SignedXml();
			KeyInfo keyInfo = new KeyInfo();
			// The key is attached as KeyInfo and also passed to CheckSignature, so the signature
			// is verified against this embedded key.
			keyInfo.AddClause(new RSAKeyValue(pubKey));

			signedXml.KeyInfo = keyInfo;

			// Load the signature node.
			XmlElement t = driverItemDocument.GetElementsByTagName("Signature")[0] as XmlElement;

			// The element loaded is the first one named Signature in document order, which is the
			// root layout that Add and Validate query.
			signedXml.LoadXml(t);

			// Verify the signature using the public key.
			return signedXml.CheckSignature(pubKey);
		}
		#endregion
		
		/// <summary>
		/// Searches for the plugin using main criteria.
		/// </summary>
		/// <param name="componentNode">Found driver node.</param>
		/// <param name="ddkPath">DDK path of the found driver.</param>
		/// <param name="type">Driver type to find.</param>
		/// <param name="driverID">Driver ID to find.</param>
		/// <returns>true if a valid driver was found, otherwise false.</returns>
		internal bool FindPlugin(out XmlNode componentNode, ref string ddkPath, string type, string driverID)
		{
			Trace.WriteLine("CmDDKLoader.FindPlugin(type=" + type + ",driverID=" + driverID + ")");
			componentNode = null;

			try
			{
				// Initialize and create the Plugin document.
				Initialize(false);

				// Search for appropriate driver.
				XmlNodeList nodes = m_allPluginsDoc.SelectNodes("ItemList/" + type + "[DriverID=\"" + driverID + "\"]");
				// The query selects entries whose element name is the type and whose DriverID
				// child equals driverID, e.g. type Pump and ID 42 give
				// ItemList/Pump[DriverID="42"]; when nothing matches, FindNewestPlugin gets an
				// empty list and returns null.
				if (nodes == null)
				{
					Trace.WriteLine("Fail: No such node.");
					return false;
				}
		
				// When several entries match, the highest AssemblyVersion wins.
				componentNode = FindNewestPlugin(nodes); 
				if (componentNode == null)
				{
					Trace.WriteLine("Fail: FindNewestPlugin returned null.");
					return false;
				}

				// Validate the driver.
				if (!Validate(componentNode))
				{
					return false;
				}

				// ddkPath is set only on success; on failure it keeps the caller's value, while
				// componentNode may already hold the chosen node.
				ddkPath = DDKPath(componentNode);
				return true;
			}
			catch (Exception e)
			{
				Trace.WriteLine("FindPlugin failed: " + e.Message);
				// Every exception, a failed Initialize included, is traced and turned into false,
				// so callers see a missing driver instead of an error.
				return false;
			}
		}

		/// <summary>
		/// Searches for the plugin using all the parameters
		/// </summary>
		/// <param name="componentNode">Found driver node.</param>
		/// <param name="ddkPath">DDK path of the found driver.</param>
		/// <param name="type">Driver type to find.</param>
		/// <param name="driverNodeXml">Xml of the driver node with the key values.</param>
		/// <returns>true if a valid driver was found, otherwise false.</returns>
		internal bool FindBestPlugin(out XmlNode componentNode, ref string ddkPath, string type, string driverNodeXml)
		{
			Trace.WriteLine("CmDDKLoader.FindBestPlugin(type=" + type + ",driverNodeXml=" + driverNodeXml + ")");
			componentNode = null;

			try
			{
				// Initialize and create the Plugin document.
				Initialize(false);

				// Create the node
				XmlDocument driverNodeDocument = new XmlDocument();
				driverNodeDocument.XmlResolver = null;
				// driverNodeXml must begin with the element holding the key values DriverID,
				// DDKVersion, AssemblyVersion and MinimumDDKVersion that FindBestMatch reads.
				driverNodeDocument.LoadXml(driverNodeXml);
				XmlNode driverNode = driverNodeDocument.FirstChild;

				// Get the driver ID.
				string driverID = DriverID(driverNode);

				// Search for driver with the most matching criteria.
				XmlNodeList nodes = m_allPluginsDoc.SelectNodes("ItemList/" + type + "[DriverID=\"" + driverID + "\"]");
				if (nodes == null)
				{
					Trace.WriteLine("Fail: No such node.");
					return false;
				}
		
				// With no candidates FindBestMatch indexes an empty list and throws, and the catch
				// below turns that into false.
				componentNode = FindBestMatch(nodes, driverNode); 
				if (componentNode == null)
				{
					Trace.WriteLine("Fail: FindBestMatch returned null.");
					return false;
				}

				// Validate the driver.
				if (!Validate(componentNode))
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

		
		#region Find (Newest/Best) Plugin

		/// <summary>
		/// Helper function to search the newest driver by checking the xml string in driverCert.xml file.
		/// </summary>
		/// <param name="componentNodes">Nodes.</param>
		/// <returns>Node of newest driver.</returns>
		private static XmlNode FindNewestPlugin(XmlNodeList componentNodes)
		{
			// Zero and one candidates return early, so a single entry is chosen without parsing
			// its AssemblyVersion.
			if (componentNodes.Count == 0)
			{
				return null;
			}
			if (componentNodes.Count == 1)
			{
				return componentNodes[0];
			}
			
			XmlNode newestNode = null;
			Version assemblyVersion = null; 
			foreach (XmlNode node in componentNodes)
			{
				if (newestNode == null)
				{
					newestNode = node;
					assemblyVersion = new Version(AssemblyVersion(newestNode));
					continue;
				}

				// System.Version compares numerically, so "1.10" beats "1.2"; on equal versions
				// the earlier node stays, because only a strictly greater version replaces it. A
				// malformed version string throws out of this method.
				Version compareVersion = new Version(AssemblyVersion(node));
				if (compareVersion > assemblyVersion)
				{
					newestNode = node;
					assemblyVersion = compareVersion;
				}
			}
			return newestNode;
		}

		/// <summary>
		/// Search plugin by DDKVersion.
		/// </summary>
		/// <param name="componentNodes">Nodes for a driver ID.</param>
		/// <param name="ddkVersion">DDKVersion to find.</param>
		/// <returns>Node of the plugin with the match DDKVersion.</returns>
		private static XmlNode FindPluginByDDKVersion(XmlNodeList componentNodes, string ddkVersion)
		{
			if (componentNodes.Count == 0)
			{
				return null;
			}
			if (componentNodes.Count == 1)
			{
				return componentNodes[0];
			}
			
			// With one candidate it is returned even if its DDKVersion differs; otherwise versions
			// are compared by value, so "2.0" does not equal "2.0.0", and null is returned when
			// none is equal.
			Version ver = new Version(ddkVersion);
			foreach (XmlNode node in componentNodes)
			{
				if (new Version(DDKVersion(node)) == ver)
				{
					return node;
				}
			}

			return null;
		}

		/// <summary>
		/// Search best match of the driver by looking for key values.
		/// </summary>
		/// <param name="componentNodes">Nodes for a driver ID.</param>
		/// <param name="driverNode">Node with all the key values.</param>
		/// <returns>Node with the best match cirteria.</returns>
		private XmlNode FindBestMatch(XmlNodeList componentNodes, XmlNode driverNode)
		{
			if (componentNodes.Count == 1)
			{
				return componentNodes[0];
			}

			// The request's three key values are compared as plain strings, not as parsed
			// versions, so "2.0" and "2.00" do not match.
			string driverDDKVersion = DDKVersion(driverNode);
			string driverAssemblyVersion = AssemblyVersion(driverNode);
			string driverMinDDKVersion = MinimumDDKVersion(driverNode);

			List<ComponentRanking> rankings = new List<ComponentRanking>();
			foreach (XmlNode node in componentNodes)
			{
				// Each matching key adds one point, so a score runs from 0 to 3; e.g. a request
				// for 2.0, 1.1, 2.0 (DDK, assembly, minimum) scores an entry with 2.0, 1.0, 2.0 as
				// 2 and one with 1.0, 1.1, 1.0 as 1.
				int ranking = 0;
				if (driverDDKVersion == DDKVersion(node))
				{
					++ranking;
				}
				if (driverAssemblyVersion == AssemblyVersion(node))
				{
					++ranking;
				}
				if (driverMinDDKVersion == MinimumDDKVersion(node))
				{
					++ranking;
				}

				rankings.Add(new ComponentRanking(node, ranking));
			}
			// Sort orders by ascending score through ComponentRanking.CompareTo, so the last
			// element has the highest score; List.Sort is not stable, so among tied scores it is
			// not fixed which entry ends last.
			rankings.Sort();
			return rankings[rankings.Count-1].Node;
		}

		/// <summary>
		/// Checks if the driver match the minDDKVersion.
		/// </summary>
		/// <param name="componentNode">Driver node.</param>
		/// <param name="minDDKVersion">Minimum DDK Version.</param>
		/// <returns>true if the driver uses the same major DDK version, otherwise false.</returns>
		private bool VersionMatch(XmlNode componentNode, string minDDKVersion)
		{
			Version driverMinDDKVersion = new Version(MinimumDDKVersion(componentNode));
			Version requestDDKVersion = new Version(minDDKVersion);

			// True when both versions share a major number and the request is at least the
			// driver's minimum: a minimum of 2.1 with request 2.3 gives true, while 2.0 or 3.0
			// gives false.
			if ((driverMinDDKVersion.Major == requestDDKVersion.Major) && (requestDDKVersion >= driverMinDDKVersion))
			{
				return true;
			}

			return false;
		}
		#endregion

		#region Helper functions
		internal static string DriverID(XmlNode node)
		{
			// Each helper below reads the text of a direct child element by name, so that child
			// must exist on the node.
			return node.SelectSingleNode("DriverID").InnerText;
		}

		internal static string DDKVersion(XmlNode node)
		{
			return node.SelectSingleNode("DDKVersion").InnerText;
		}
		
		internal static string MinimumDDKVersion(XmlNode node)
		{
			string minVersion = node.SelectSingleNode("MinimumDDKVersion").InnerText;
			// An empty MinimumDDKVersion falls back to the entry's DDKVersion, e.g. an empty
			// minimum with DDKVersion 2.0 yields 2.0.
			if (string.IsNullOrEmpty(minVersion))
			{
				minVersion = DDKVersion(node);
			}
			return minVersion;
		}
		
		internal static string AssemblyVersion(XmlNode node)
		{
			return node.SelectSingleNode("AssemblyVersion").InnerText;
		}
		
		internal static string DDKPath(XmlNode node)
		{
			return node.SelectSingleNode("DDKPath").InnerText;
		}
		
		internal static string DriverPath(XmlNode node)
		{
			return node.SelectSingleNode("DriverPath").InnerText;
		}
		
		internal static string Name(XmlNode node)
		{
			return node.SelectSingleNode("Name").InnerText;
		}
		
		internal static string ItemClass(XmlNode node)
		{
			// The union matches both Class and ItemClass children, and SelectSingleNode returns
			// the first in document order, so either element name works.
			return node.SelectSingleNode("Class|ItemClass").InnerText;
		}

		/// <summary>
		/// Helper Property to check the driver mode.
		/// </summary>
		internal bool HaveDeveloperLicense
		{
			get
			{
				// m_Mode starts at CM_DDK_Developer; while this is true, the signature and hash
				// checks pass without work and unsigned certificates are accepted.
				return m_Mode == CM_DDK_Developer;
			}
		}
		#endregion
		#endregion
	}

	/// <summary>
	/// This class is used to sort driver objects by matching possibility.
	/// </summary>
	internal class ComponentRanking : IComparable
	{
		/// <summary>
		/// Pairs a candidate node with its FindBestMatch score so that List.Sort can order
		/// candidates.
		/// </summary>
		private XmlNode m_Node;

		private int m_Ranking;

		public ComponentRanking(XmlNode node, int ranking)
		{
			m_Node = node;
			m_Ranking = ranking;
		}

		public XmlNode Node
		{
			get { return m_Node; }
		}

		public int Ranking
		{
			get { return m_Ranking; }
			set { m_Ranking = value; }
		}


		public int CompareTo(object obj)
		{
			ComponentRanking rank = obj as ComponentRanking;
			if (rank == null)
			{
				// Comparing against null or another type throws instead of ordering it.
				throw new ArgumentException("object is not a ComponentRanking.");
			}
			// Subtraction gives the ascending order that Sort needs; FindBestMatch scores stay
			// within 0 to 3, so the difference cannot overflow.
			return Ranking - rank.Ranking;
		}
	}
}
