/*
 * Keeps a machine-data service in memory for offline use. Descriptions and machine objects live in
 * one offline cache. System information and system settings are held in fields. The cache is
 * filled either from another machine-data service, optionally limited to chosen objects, or from
 * an XML stream. WriteConfiguration saves it back in the element order that ReadXml expects.
 * Object edits go through SaveMachineObject, CreateMachineObject, CopyMachineObject and
 * DeleteMachineObject, which keep tray-related parameters in step and raise MachineObjectChanged,
 * while lookups resolve references, names and paths against the same cache.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Xml.Serialization;
using Telbezo.Palplus.Base;
using Telbezo.Palplus.Base.Exceptions;
using Telbezo.Palplus.Base.Mathematics;
using Telbezo.Palplus.Base.ParameterFramework;
using Telbezo.Palplus.Base.Units;
using Telbezo.Palplus.Resources;
using NLog;

namespace Telbezo.Palplus.PalPlusApi.Offline
{
    /// <summary>
    /// This class implements the IMachineDataService needed for offline scenarios.
    /// </summary>
    /// <remarks>
    /// This class can be serialized into an XML file using the methods <see cref="ReadConfiguration(IPalPlusDataProvider)"/>
    /// and <see cref="WriteConfiguration(IPalPlusDataProvider)"/>.
    /// </remarks>
    internal class OfflineMachineConfigurationDataService : IMachineDataService, IService, IMachineDataServiceWinCE
    {
        /// <summary>
        /// Class-wide NLog logger named after the full type name. It records failures that are
        /// logged instead of rethrown, such as data-log cache updates and tray config parameter
        /// updates.
        /// </summary>
        private static readonly Logger logger = LogManager.GetLogger(typeof(OfflineMachineConfigurationDataService).FullName);

        #region Fields...
        /// <summary>
        /// The system information.
        /// </summary>
        protected ISystemInformation systemInformation = new SystemInformation();

        /// <summary>
        /// system settings data
        /// </summary>
        protected SystemSettings systemSettings;

        /// <summary>
        /// Object to manage all data in the offline cache.
        /// </summary>
        protected readonly OfflineDataCache _objectDataCache = new OfflineDataCache();


        /// <summary>
        /// Key under which the built-in valve drive configuration is stored in
        /// valveDriveConfigFiles. GetValveDriveConfigurationFileNames adds the entry lazily, so a
        /// file saved under this same name before that call is kept rather than overwritten.
        /// </summary>
        private string dummyValveDriveConfigFileName = "DummyValveDriveConfig";
        /// <summary>
        /// Built-in valve drive configuration text, converted to UTF-8 bytes only when it is seeded
        /// into valveDriveConfigFiles.
        /// </summary>
        private string dummyValveDriveConfigData = "<?xml version=&#341.0&#34 encoding=&#34UTF-8&#34 ?><Config><Name>XMLConfig_RP6_4</Name><ValveDriveConnections><Connection conType=&#34Pump&#34 objectName2=&#34Valve Drive 5&#34 port2=&#344&#34 /><Connection conType=&#34Sampler&#34 objectName2=&#34Valve Drive 4&#34 port2=&#341&#34 /><Connection conType=&#34Sampler&#34 objectName2=&#34Valve Drive 6&#34 port2=&#341&#34 /><Connection conType=&#34Column&#34 objectName1=&#34Valve Drive 6&#34 port1=&#345&#34 objectName2=&#34Valve Drive 3&#34 port2=&#343&#34 /><Connection conType=&#34Waste&#34 objectName1=&#34Valve Drive 6&#34 port1=&#342&#34 /><Connection conType=&#34Loop&#34 objectName1=&#34Valve Drive 6&#34 port1=&#343&#34 objectName2=&#34Valve Drive 6&#34 port2=&#346&#34 /><Connection conType=&#34Waste&#34 objectName1=&#34Valve Drive 4&#34 port1=&#342&#34 /><Connection conType=&#34Column&#34 objectName1=&#34Valve Drive 4&#34 port1=&#345&#34 objectName2=&#34Valve Drive 3&#34 port2=&#345&#34 /><Connection conType=&#34Column&#34 objectName1=&#34Valve Drive 4&#34 port1=&#343&#34 objectName2=&#34Valve Drive 4&#34 port2=&#346&#34 /><Connection conType=&#34Waste&#34 objectName1=&#34Valve Drive 3&#34 port1=&#342&#34 /><Connection conType=&#34Waste&#34 objectName1=&#34Valve Drive 3&#34 port1=&#346&#34 /><Connection conType=&#34Detector&#34 objectName1=&#34Valve Drive 3&#34 port1=&#344&#34 /><Connection conType=&#34Column&#34 objectName1=&#34Valve Drive 6&#34 port1=&#344&#34 objectName2=&#34Valve Drive 5&#34 port2=&#343&#34 /><Connection conType=&#34Column&#34 objectName1=&#34Valve Drive 5&#34 port1=&#345&#34 objectName2=&#34Valve Drive 4&#34 port2=&#344&#34 /></ValveDriveConnections><ValveDriveArrangements><Arrangement objectName=&#34Valve Drive 1&#34 row=&#340&#34 column=&#342&#34 /><Arrangement objectName=&#34Valve Drive 2&#34 row=&#341&#34 column=&#342&#34 /><Arrangement objectName=&#34Valve Drive 3&#34 row=&#341&#34 column=&#341&#34 /><Arrangement objectName=&#34Valve Drive 4&#34 row=&#340&#34 column=&#341&#34 /><Arrangement objectName=&#34Valve Drive 5&#34 row=&#341&#34 column=&#340&#34 /><Arrangement objectName=&#34Valve Drive 6&#34 row=&#340&#34 column=&#340&#34 /></ValveDriveArrangements></Config> ";
        /// <summary>
        /// In-memory store of valve drive configuration files keyed by file name, using the
        /// dictionary's default ordinal, case-sensitive comparison. WriteXml does not include these
        /// files in the XML configuration.
        /// </summary>
        private Dictionary<string, byte[]> valveDriveConfigFiles = new Dictionary<string, byte[]>();
        #endregion

        #region methods...
        /// <summary>
        /// Returns <see cref="SystemSettings"/> that are to be used on running PalPlus.
        /// </summary>
        /// <returns>
        /// a <see cref="SystemSettings"/> instance
        /// </returns>
        public SystemSettings GetSystemSettings()        {
            // Builds default settings lazily on the first call and caches them, so later calls
            // return the same instance until SetSystemSettings or ReadConfiguration replaces it.
            // The defaults take the device name from the current system information, the current
            // culture for both culture fields, DHCP off and all-zero network addresses.
            if (this.systemSettings == null)
            {
                this.systemSettings = new SystemSettings();
                systemSettings.DeviceName = systemInformation.Name;
                systemSettings.TimeZone = "GMT+01";
                systemSettings.Culture = CultureInfo.CurrentCulture.Name;
                systemSettings.UICulture = systemSettings.Culture;
                systemSettings.Network.UseDHCP = false;
                systemSettings.Network.IPAddress = new System.Net.IPAddress(0);
                systemSettings.Network.SubnetMask = new System.Net.IPAddress(0);
                systemSettings.Network.DefaultGateway = new System.Net.IPAddress(0);
                systemSettings.Network.MacAddress = "";
            }
            return this.systemSettings;
        }
        #endregion

        #region IMachineDataService explicit implemenation...
        /// <summary>
        /// Sets <see cref="SystemSettings"/> to be used on running PalPlus.
        /// </summary>
        /// <param name="settings"></param>
        public void SetSystemSettings(SystemSettings settings)        {
            // Stores the given instance as is, including null; after null, the next
            // GetSystemSettings call builds fresh defaults. WriteXml writes a SystemSettings
            // element only while this field is non-null.
            this.systemSettings = settings;
        }

        #endregion

        #region IMachineDataService implemenation...

        /// <summary>
        /// Passed to the source service when ReadConfiguration loads objects, and written to and
        /// read back from the XML file as an integer.
        /// </summary>
        public ParameterFragment SynchronizedParameterFragment { get; set; }
        /// <summary>
        /// Forwarded to the source service's GetActivityDescriptions during ReadConfiguration; it
        /// decides whether inactive activities are copied into the cache.
        /// </summary>
        public bool SynchronizeInactiveActivities { get; set; }
        /// <summary>
        /// Raised with Created, Updated or Deleted by the object-editing methods; every raise site
        /// checks for subscribers first.
        /// </summary>
        public event EventHandler<MachineObjectEventArgs> MachineObjectChanged;
        public event EventHandler<ActivityEventArgs> ActivityChanged;

        /// <summary>
        /// The offline configuration holds no obstacle data, so enumeration ends at once with an
        /// empty sequence.
        /// </summary>
        public IEnumerable<InaccessibleSpaceData> GetObstacles()
        {
            yield break;
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        public bool UsesConfigurationCache
        {
            get { return true; }
        }


        #region Configuration
        /// <summary>
        /// Reports the cache's own loaded flag rather than tracking one in this class.
        /// </summary>
        public bool IsLoaded
        {
            get { return _objectDataCache.IsLoaded; }
        }

        /// <summary>
        /// Loads the configuration from an XML stream. The cache and system information are cleared
        /// first. A null stream, or a document whose root element is not MachineConfiguration,
        /// therefore returns quietly with emptied data rather than the previous state.
        /// </summary>
        public void ReadConfiguration(IPalPlusDataProvider dataProvider)
        {
            // Clear data
            _objectDataCache.Clear();
            systemInformation = new SystemInformation();

            // Check provider
            Stream stream = dataProvider.GetStreamForReading();
            // No stream means nothing to load, and the already-cleared state remains.
            if (stream == null)
            {
                return;
            }

            // reader stream
            var settings = new System.Xml.XmlReaderSettings
            {
                ConformanceLevel = System.Xml.ConformanceLevel.Auto,
                IgnoreWhitespace=true
            };
            // Whitespace is ignored so that the element-name checks here and in ReadXml land
            // directly on elements. Auto conformance accepts a full document as well as a
            // fragment.
            System.Xml.XmlReader readerStream = System.Xml.XmlReader.Create(stream,settings);
            try {
                readerStream.MoveToContent();
                // MoveToContent skips the declaration and comments, so this test sees the actual
                // root element.
                if (readerStream.NodeType != System.Xml.XmlNodeType.Element || readerStream.Name != "MachineConfiguration")
                {
                    return;
                }
                ReadXml(readerStream);
            } catch(System.Xml.XmlException e2)
            {
                // Malformed XML is wrapped in the API exception type with the parser error as
                // inner exception; other exception types pass through unchanged.
                throw new PalPlusApiException("Invalid Offline Data", e2);
            }
            finally {
                // The reader is closed on every path, including the early return for a wrong root
                // element.
                readerStream.Close();
            }
        }

        /// <summary>
        /// Copies everything from another service without system settings and without restricting
        /// which objects are loaded.
        /// </summary>
        public void ReadConfiguration(IMachineDataService dataService)
        {
            ReadConfiguration(dataService, null, null, null);
        }

        /// <summary>
        /// Same full copy, but system settings are also taken from the maintenance service when one
        /// is given.
        /// </summary>
        public void ReadConfiguration(IMachineDataService dataService, IMachineMaintenanceService maintenanceService)
        {
            ReadConfiguration(dataService, maintenanceService, null, null);
        }

        /// <summary>
        /// Replaces the cache with a snapshot of another machine-data service in this order: system
        /// information, optional system settings, all descriptions, then objects. When both
        /// selection arguments are null every object is loaded; otherwise only the objects reached
        /// through the references plus the explicitly included ones.
        /// </summary>
        public void ReadConfiguration(IMachineDataService dataService, IMachineMaintenanceService maintenanceService, IEnumerable<MachineObjectReference> distinctReferencesToLoad, IEnumerable<IMachineObjectData> distinctObjectesToInclude)
        {
            if (dataService == null)
            {
                throw new ArgumentNullException("dataService");
            }

            // Clear data
            _objectDataCache.Clear();
            // The cache is cleared and system information reset before loading, so a failure
            // part-way through leaves partial new data rather than the old configuration.
            systemInformation = new SystemInformation();

            // Load data
            try
            {
                // First, the system information
                systemInformation = dataService.GetSystemInformation();

                // Without a maintenance service the current systemSettings field keeps its
                // previous value rather than being cleared.
                if (maintenanceService != null)
                {
                    systemSettings = maintenanceService.GetSystemSettings();
                }
                else
                {
                    logger.Debug("No maintenanceService, no SystemSetting available.");
                }
                // Then descriptions objects

                _objectDataCache.UpdateDescriptions(
                    dataService.GetMachineObjectDescriptions(),
                    dataService.GetActivityDescriptions(SynchronizeInactiveActivities),
                    dataService.GetCapabilityDescriptions());

                // Then the objects
                if (distinctReferencesToLoad == null && distinctObjectesToInclude==null)
                {
                    // Get all machine-objects
                    _objectDataCache.UpdateMachineObjects(
                        dataService.GetMachineObjects(SynchronizedParameterFragment, true));
                }
                else
                {
                    // Use distinctToLoad and distinctObjectesToInclude and link them
                    Dictionary<Guid, IMachineObjectData> distinctObjectes = new Dictionary<Guid, IMachineObjectData>();
                    // A distinct reference may expand to several objects, as for a description or
                    // capability reference. Objects are keyed by ObjectId and the first one seen
                    // wins, so an object reached through two references is stored once. Null
                    // references are skipped.
                    if (distinctReferencesToLoad != null)
                    {
                        IMachineObjectData obj;
                        foreach (MachineObjectReference reference in distinctReferencesToLoad.Distinct())
                        {
                            if (reference != null)
                            {
                                foreach (var item in dataService.GetMachineObjects(reference, SynchronizedParameterFragment, true))
                                {
                                    if (!distinctObjectes.TryGetValue(item.ObjectId, out obj))
                                    {
                                        distinctObjectes.Add(item.ObjectId, item);
                                    }
                                }
                            }
                        }
                    }
                    // Explicit objects are added after the referenced ones, so when both supply
                    // the same ObjectId the object fetched from dataService is kept. Null items
                    // are skipped.
                    if (distinctObjectesToInclude != null)
                    {
                        foreach (IMachineObjectData item in distinctObjectesToInclude)
                        {
                            if (item != null && !distinctObjectes.ContainsKey(item.ObjectId))
                            {
                                distinctObjectes.Add(item.ObjectId, item);
                            }
                        }
                    }
                    // Example: references yield objects A and B, and the included objects are B2
                    // and C, where B2 shares B's ID; the cache receives A, B and C.
                    _objectDataCache.UpdateMachineObjects(distinctObjectes.Values);
                }
            }
            catch (PalException e)
            {
                // Only PalException-derived errors are wrapped, with the inner message appended to
                // the text; other exception types escape unchanged.
                throw new PalOperationFailedException("The data could not be loaded from the given dataService." + e.Message, e);                
            }
        }

        #region SignalR Client Support
        /// <summary>
        /// Hands a pushed change notification from a remote service straight to the cache;
        /// exceptions are not caught here.
        /// </summary>
        internal void UpdateCacheWithMachineObjectChange(IMachineDataService remotePalPlusMachineService, MachineObjectEventArgs args)
        {
            _objectDataCache.UpdateCacheWithMachineObjectChange(remotePalPlusMachineService, args);
        }

        /// <summary>
        /// Unlike the object-change path, any exception from the cache is logged with its message
        /// and swallowed, so a failing data-log notification does not reach the caller.
        /// </summary>
        internal void UpdateCacheWithDataLogChange(IMachineDataService remotePalPlusMachineService, DataLogMachineObjectEventArgs args)
        {
            try
            {
                _objectDataCache.UpdateCacheWithDataLogChange(remotePalPlusMachineService, args);
            }
            catch (Exception e)
            { 
                logger.Error("Error UpdateCacheWithDataLogChange! "+e.Message);
            }
        }
        #endregion       
        
        /// <summary>
        /// Merges the given objects into the existing cache without clearing it first. Duplicates
        /// by ObjectId collapse to the first occurrence, and a null sequence hands the cache an
        /// empty set.
        /// </summary>
        public void UpdateConfiguration(IEnumerable<IMachineObjectData> objectsToUpdate)
        {
            try
            {
                Dictionary<Guid, IMachineObjectData> distinctObjectes = new Dictionary<Guid, IMachineObjectData>();
                if (objectsToUpdate != null)
                {
                    foreach (IMachineObjectData item in objectsToUpdate)
                    {
                        IMachineObjectData obj;
                        if (!distinctObjectes.TryGetValue(item.ObjectId, out obj))
                        {
                            distinctObjectes.Add(item.ObjectId, item);
                        }
                    }
                }
                // The extra true argument differs from the full reload in ReadConfiguration, which
                // calls UpdateMachineObjects without it.
                _objectDataCache.UpdateMachineObjects(distinctObjectes.Values, true);
            }
            catch (PalException e)
            {
                throw new PalOperationFailedException("The data could not be loaded from the given dataService.", e);
            }
        }

        /// <summary>
        /// Saves the current configuration as XML to the provider's stream; unlike reading, a
        /// missing stream is an error here.
        /// </summary>
        public void WriteConfiguration(IPalPlusDataProvider dataProvider)
        {
            // Check provider
            Stream stream = dataProvider.GetStreamForWriting();
            // A null stream throws before any XML writer is created.
            if (stream == null)
            {
                throw new PalOperationFailedException("The data could not be written because the data provider returned no stream.");
            }

            // writer stream
            var settings = new System.Xml.XmlWriterSettings()
            {
                ConformanceLevel = System.Xml.ConformanceLevel.Auto,
                Indent = true,
                CloseOutput = true,
            };
            // CloseOutput is set, so closing the writer also closes the provider's stream.
            System.Xml.XmlWriter writerStream = System.Xml.XmlWriter.Create(stream, settings);
            try {
                WriteXml(writerStream);
            } catch (System.Xml.XmlException e)
            {
                // Only XML errors are wrapped; failures raised by the serialized objects
                // themselves pass through.
                throw new PalPlusApiException("Error while writing Offline Data", e);
            } finally {
                writerStream.Close();
            }
        }
        #endregion

        #region System...
        /// <summary>
        /// Returns the instance set by the last load, or the fresh instance created at construction
        /// or by the clearing step of ReadConfiguration.
        /// </summary>
        public ISystemInformation GetSystemInformation()
        {
            return this.systemInformation;
        }
        #endregion

        #region MachineObject...
        /// <summary>
        /// Existence test through the reference-based listing without parameters. For an object
        /// reference this is a lookup by ObjectId; for a description or capability reference it is
        /// true when any cached object matches.
        /// </summary>
        public bool HasMachineObject(MachineObjectReference reference)
        {
            return GetMachineObjects(reference, ParameterFragment.NoParameters, true).Any();
        }

        /// <summary>
        /// Name lookup is left entirely to the cache and can return several objects sharing one
        /// name.
        /// </summary>
        public IEnumerable<IMachineObjectData> GetMachineObjectByName(string name)
        {
            return _objectDataCache.GetMachineObjectByName(name);
        }

        /// <summary>
        /// Resolves a path of names from a root downwards and yields at most one object. Because
        /// this is an iterator, the null check and every exception below occur when the result is
        /// first enumerated, not when the method is called.
        /// </summary>
        public IEnumerable<IMachineObjectData> GetMachineObjectByName(IEnumerable<string> pathNames)
        {
            if (pathNames == null)
            {
                throw new ArgumentNullException("pathNames");
            }
            var pathNamesArray = pathNames.ToArray();
            if (pathNamesArray.Length == 0)
            {
                // An empty path yields nothing rather than failing.
                yield break;
            }
            IEnumerable<IMachineObjectData> results = null;
            try
            {
                // The first name is looked up across the whole cache and must match exactly one
                // object; otherwise a not-available or an ambiguous exception is thrown.
                var firstMatches = GetMachineObjectByName(pathNamesArray[0]).ToList();
                var matchCount = firstMatches.Count();
                if (matchCount == 0)
                {
                    throw new PalResourceNotAvailableException(pathNamesArray[0]);
                }
                if (matchCount > 1)
                {
                    throw new PalAmbiguousResourceException(pathNamesArray[0]);
                }

                var lastMatch = firstMatches[0];
                // Children are matched by the child reference's ObjectName, so each step searches
                // only the direct children of the current object.
                Func<IMachineObjectData, string, IEnumerable<MachineObjectReference>> getChildrenNamed =
                    (parent, objectName) => parent.Children.Where(child => child.ObjectName == objectName);
                int i = 1;
                results = new[] { lastMatch };
                while (lastMatch != null && i < pathNamesArray.Length)
                {
                    var name = pathNamesArray[i++];
                    var references = getChildrenNamed(lastMatch, name).ToList();
                    var count = references.Count;
                    // When no child has the name, a parameter of that name holding a
                    // MachineObjectReference is followed instead, so a path can pass through
                    // object-valued parameters as well as the child list.
                    if (count == 0 && lastMatch.TryGetValue<MachineObjectReference>(name, out MachineObjectReference meminstanceRef))
                    { // also consider object-references
                        references.Add(meminstanceRef);
                        count = references.Count;
                    }
                    if (count == 0)
                    {
                        throw new PalResourceNotAvailableException(pathNamesArray[i-1]); // the element trggering this is the last element of the last path name.
                    }
                    // Several matches are an error only before the last element; for the final
                    // element the first match is taken. Example: for a two-element path whose last
                    // name matches two children, i has just been incremented to 2, which equals
                    // the length, so no exception is thrown and the first child is used.
                    if (count > 1 && i != pathNamesArray.Length)
                    {
                        throw new PalAmbiguousResourceException("One or more path elements match more than one object.");
                    }
                    // Each step resolves the chosen reference against the cache; a reference whose
                    // object is not cached stops the walk with not-available.
                    lastMatch = _objectDataCache.GetMachineObjectByReference(references.FirstOrDefault());
                    if (lastMatch == null)
                    {
                        throw new PalResourceNotAvailableException(references.FirstOrDefault().ObjectName);
                    }
                    results = new[] { lastMatch };
                }
            }
            catch(PalAmbiguousResourceException)
            {
                // Rethrown unchanged so callers see the original exception type.
                throw;
            }
            catch (PalResourceNotAvailableException)
            {
                throw;
            }
            catch (PalException ex)
            {
                // Other PalException-derived errors become an operation-failed exception carrying
                // only their message.
                throw new PalOperationFailedException(ex.Message);
            }
            // Results hold only the final object of the walk, so at most one item is yielded.
            if (results != null)
            {
                foreach (var r in results)
                {
                    yield return r;
                }
            }
        }

        /// <summary>
        /// Builds the name path from the root to the given object by walking parents up through the
        /// cache, then reversing. Example: an object named V inside T inside D collects [V, T, D]
        /// and returns [D, T, V].
        /// </summary>
        public IEnumerable<string> GetMachineObjectPath(MachineObjectReference reference)
        {
            var current = _objectDataCache.GetMachineObjectByReference(reference);
            if (current != null)
            {
                List<string> names = new List<string>();
                while (current != null)
                {
                    names.Add(current.Name);
                    current = _objectDataCache.GetParentFromMachineObject(current);
                }
                var paths = new string[names.Count()];
                for (int i = 0; i < names.Count(); i++)
                {
                    paths[i] = names[names.Count() - i - 1];
                }
                return paths;
            }
            // An unknown reference is an error here, unlike GetMachineObjectTree, which returns a
            // single-node tree.
            throw new PalResourceNotAvailableException("The requested MachineObject was not found.");
        }

        public IMachineObjectData GetMachineObject(MachineObjectReference objectReference, ParameterFragment parameterFragment, bool avoidCache)
        {
            return GetMachineObject(objectReference, parameterFragment);
        }

        /// <summary>
        /// Resolves only object references, by ObjectId; a description or capability reference
        /// could match many objects, so it is rejected as ambiguous. For an unknown ID this method
        /// returns whatever the cache returns for a miss rather than throwing itself.
        /// </summary>
        public IMachineObjectData GetMachineObject(MachineObjectReference objectReference, ParameterFragment parameterFragment)
        {
            if (objectReference == null)
            {
                throw new ArgumentNullException("objectReference");
            }
            if (objectReference.IsDescriptionReference || objectReference.IsCapabilityReference)
            {
                throw new PalAmbiguousResourceException(string.Format(CultureInfo.InvariantCulture, "The given reference '{0}' is a description- or capabilty-reference. Can't resolve a single machine-object!", objectReference.ObjectName));
            }
            return _objectDataCache.GetMachineObject(objectReference.ObjectId);
        }

        public IMachineObjectData GetMachineObject(Guid objectId, Telbezo.Palplus.Base.ParameterFramework.ParameterFragment parameterFragment)
        {
            return _objectDataCache.GetMachineObject(objectId);
        }

        /// <summary>
        /// Convenience overload used throughout this class; it applies the same reference checks.
        /// </summary>
        public IMachineObjectData GetMachineObject(MachineObjectReference objectReference)
        {
            return GetMachineObject(objectReference, ParameterFragment.All);
        }

        /// <summary>
        /// Parent lookup is left entirely to the cache.
        /// </summary>
        public IMachineObjectData GetMachineObjectParent(IMachineObjectData childObject, ParameterFragment parameterFragment)
        {
            return this._objectDataCache.GetParentFromMachineObject(childObject);
        }

        public void SaveMachineObject(IMachineObjectData updateObject)
        {
            SaveMachineObject(updateObject, false);
        }

        /// <summary>
        /// Copies the name and every parameter of updateObject onto the cached object, creating
        /// that object first when its ID is not cached yet. It then recomputes tray capacity or
        /// plug-in values and raises MachineObjectChanged with Updated. PalException-derived errors
        /// during the copy become operation-failed exceptions, and a null argument throws before
        /// anything changes.
        /// </summary>
        public void SaveMachineObject(IMachineObjectData updateObject, bool persistIntoDatabase)
        {
            if (updateObject == null)
            {
                throw new ArgumentNullException("updateObject");
            }

            MachineObjectData destination = (MachineObjectData)_objectDataCache.GetMachineObject(updateObject.ObjectId);
            // For a new ID the object is created at top level with no parent, passed to
            // UpdateMachineObjects, and fetched back, so destination is the cached instance that
            // the later steps modify.
            if (destination == null)
            {
                // create insteat of save if we have not created the object yet first
                _objectDataCache.CreateMachineObject(updateObject, null);
                _objectDataCache.UpdateMachineObjects(new[] { updateObject });
                destination = (MachineObjectData)_objectDataCache.GetMachineObject(updateObject.ObjectId);
            }

            destination.Name = updateObject.Name;
            try
            {
                // Parameters are applied one at a time by name; if one fails, the earlier ones
                // stay applied.
                foreach (IParameter parameter in updateObject.Parameters)
                {
                    destination.SetValue(parameter.Name, parameter.Value);
                }
                
                // Trays derive their capacity from the referenced type object: well plates read
                // WellPlateType, other trays read RackType.
                if (destination.MachineObjectDescription.HasCapability("ITray"))
                {
                    // a change in wellPlateType should update the maxindex

                    string paramname = "RackType";
                    if (destination.MachineObjectDescription.HasCapability("IWellPlate"))
                    {
                        paramname = "WellPlateType";
                    }

                    bool hasPlatetype = false;
                    if (destination.IsSet(paramname))
                    {
                        var val = destination.GetValue<MachineObjectReference>(paramname);
                        if (val != null)
                        {
                            MachineObjectData rackt;
                            rackt = (MachineObjectData)_objectDataCache.GetMachineObject(val.ObjectId);
                            IMachineObjectData objP;
                            try {
                                // Capacity is the type object's rows times its columns; for
                                // example 8 rows and 12 columns give MaxIndex and PositionCount of
                                // 96. A failure here is logged and the save continues.
                                var maxIdx = rackt.GetValue<int>("Rows")*rackt.GetValue<int>("Columns");;
                                destination.SetValue<int>("MaxIndex", maxIdx);
                                destination.SetValue<int>("PositionCount", maxIdx);
                            } catch(Exception e) {
                                logger.Error("SaveMachineObject Error Rows and Indexes!" + e.Message);
                            }
                            // Set as soon as a reference is present, even when the capacity
                            // calculation above failed, so the zeroing below is skipped.
                            hasPlatetype = true;

                            // The tray's parent holds the tray. That parent's own parent may have
                            // a parameter named after the holder plus Config, for example
                            // HolderAConfig, which records the chosen type's object name.
                            objP = _objectDataCache.GetParentFromMachineObject(destination);
                            if (objP != null)
                            {
                                var objPlayout = _objectDataCache.GetParentFromMachineObject(objP);
                                string paramconfigname = objP.Name + "Config";
                                try
                                {
                                    IMachineObjectDescriptionData d = objPlayout.MachineObjectDescription;
                                    if (d.HasParameter(paramconfigname))
                                    {
                                        if (val != null)
                                        {
                                            objPlayout.SetValue<string>(paramconfigname, val.ObjectName);
                                        }
                                        else
                                        {
                                            objPlayout.SetValue<string>(paramconfigname, "-");
                                        }
                                    }
                                }
                                catch (Exception e)
                                {
                                    // Failures updating the grandparent, including a missing
                                    // grandparent, are only logged at debug level.
                                    logger.DebugException("SaveMachineObject " + paramconfigname, e);
                                }
                            }                            
                        }
                    }
                    // A tray with no type reference set gets zero capacity.
                    if (!hasPlatetype)
                    {
                        destination.SetValue<int>("MaxIndex", 0);
                        destination.SetValue<int>("PositionCount", 0);
                    }
                }
                else if (destination.MachineObjectDescription.HasCapability("IPlugInObject"))
                {
                    // maybe use Quantity if Name ends with "Writeable"
                    foreach (var param in destination.Parameters.Where(p=>p.Name.EndsWith("Writeable")).ToList())
                    {
                        // Each parameter ending in Writeable feeds the parameter named without
                        // that suffix: SpeedWriteable is copied into Speed, as a quantity when it
                        // is one and otherwise as a plain value. The matching parameters are
                        // copied to a list before any value is set.
                        var name = param.Name.Remove(param.Name.Length - "Writeable".Length);
                        object value = param.IsQuantity ? param.QuantityValue : param.Value;
                        if (param.IsQuantity)
                        {
                            destination.SetQuantity(name, (Quantity)value);
                        }
                        else
                        {
                            destination.SetValue(name, value);
                        }
                    }
                }
                // The event's parent reference is the object's parent, or the object itself when
                // it sits at top level.
                if (this.MachineObjectChanged != null)
                {
                    IMachineObjectData parent = this._objectDataCache.GetParentFromMachineObject(destination) ?? destination;
                    MachineObjectReference parentRef = parent.GetReference();
                    this.MachineObjectChanged(this, new MachineObjectEventArgs(destination, parentRef, MachineObjectChangedType.Updated));
                }
            }
            catch (PalException e)
            {
                throw new PalOperationFailedException("Error while updating the object", e);
            }
        }

        /// <summary>
        /// Works on the first object with the IReferencePoint capability and throws when there is
        /// none. The CreateReferencePointId flag is set before the new teaching reference is
        /// stored.
        /// </summary>
        public void SetTeachingReference(Vector teachingReference)
        {
            IMachineObjectData referencePointResource = GetMachineObjects(MachineObjectReference.FromCapability("IReferencePoint")).FirstOrDefault();
            if (referencePointResource == null)
            {
                throw new PalResourceNotAvailableException("No IReferencePoint object not found", null, MessagesKeys.MessageNoIOInterface);
            }
            referencePointResource.SetValue<bool>("CreateReferencePointId", true);
            referencePointResource.SetValue("TeachingReference", teachingReference);
        }

        /// <summary>
        /// A missing or non-calibratable tool is ignored silently. Only the left and right heads
        /// are accepted; any other robot resource throws before anything is written.
        /// </summary>
        public void SetToolCalibration(RobotResources robotResource,  MachineObjectReference machineObjectReference, Vector calibration, int referencePointId)
        {
            IMachineObjectData tool = GetMachineObject(machineObjectReference);
            if (tool == null || !tool.MachineObjectDescription.HasCapability("ICalibratable"))
            {
                return;
            }

            if (robotResource == RobotResources.LeftHead)
            {
                tool.SetValue("CalibrationLeftHead", calibration);
                tool.SetValue<int>("ReferencePointIdLeftHead", referencePointId);
            }
            else if (robotResource == RobotResources.RightHead)
            {
                tool.SetValue("CalibrationRightHead", calibration);
                tool.SetValue<int>("ReferencePointIdRightHead", referencePointId);
            }
            else
            {
                throw new ArgumentOutOfRangeException("robotResource");
            }
        }

        public void ExecuteToolTeachingAdapterAction(MachineObjectReference machineObjectReference, ToolTeachingAdapterAction action)
        {
            throw new NotImplementedException();
        }

        public void PersistMachineConfiguration()
        {
            // ignore, no need for constant persistance in the offline service
        }

        /// <summary>
        /// Creates a top-level object under the reference's own ID.
        /// </summary>
        public IMachineObjectData CreateMachineObject(MachineObjectReference machineObject)
        {
            if (machineObject == null)
            {
                throw new ArgumentNullException("machineObject");
            }

            return this.CreateMachineObject(machineObject, null);
        }

        public IMachineObjectData CreateMachineObject(MachineObjectReference newMachineObject, MachineObjectReference machineObjectParent)
        {
            return CreateMachineObject(newMachineObject, machineObjectParent, null);
        }

        /// <summary>
        /// Creates a new object from a unique reference, optionally under a different ID, and fills
        /// it with description defaults. It stores the object under machineObjectParent, or at top
        /// level when that is null, and raises Created. An existing ID throws, so this call never
        /// overwrites an object.
        /// </summary>
        public IMachineObjectData CreateMachineObject(MachineObjectReference newMachineObjectReference, MachineObjectReference machineObjectParent, Guid? newObjectId)
        {
            if (newMachineObjectReference == null)
            {
                throw new ArgumentNullException("newMachineObjectReference");
            }
            if (!newMachineObjectReference.IsUniqueReference)
            {
                throw new PalInvalidResourceException("The specified MachineObjectReference object need to have a unique ID for the object to be created.");
            }
           
            Guid id = newMachineObjectReference.ObjectId;
            
            // An explicit ID replaces the reference's own ID; Guid.Empty is rejected for this
            // argument.
            if (newObjectId != null)
            {
                if (newObjectId == Guid.Empty)
                {
                    throw new ArgumentException("Empty Guid not allowed!", "newObjectId");
                }               
                id=newObjectId.Value;
            }

            // The reference is rebuilt so that it carries the final ID together with the original
            // description and object names.
            MachineObjectReference machineObjectReference = MachineObjectReference.FromObject(newMachineObjectReference.DescriptionName, newMachineObjectReference.ObjectName, id);
            if (_objectDataCache.GetMachineObject(machineObjectReference.ObjectId) == null)
            {
                IMachineObjectDescriptionData description = _objectDataCache.GetMachineObjectDescription(machineObjectReference.DescriptionName);

                if (description == null)
                {
                    throw new PalResourceNotAvailableException("The type of the MachineObject does not exist.");
                }

                // The new object is filled before it is stored, so it reaches the cache already
                // carrying its defaults.
                IMachineObjectData objectData = description.CreateUpdateObject(machineObjectReference);
                foreach (IParameter defaultParameter in LoadDefaultsFromMachineObjectDescription(description))
                {
                    objectData.SetParameter(defaultParameter);
                }
                
                // Stored before the event is raised, so handlers can already find the object in
                // the cache.
                _objectDataCache.CreateMachineObject(objectData, machineObjectParent);
                if (this.MachineObjectChanged != null)
                {
                    this.FireMachineObjectChanged(new MachineObjectEventArgs(objectData, machineObjectParent, MachineObjectChangedType.Created));
                }
                return objectData;
            }
            throw new PalOperationFailedException("The MachineObject [" + machineObjectReference + "] to be created already exists.");
        }

        /// <summary>
        /// Central raise point used by CreateMachineObject; the other methods raise the event
        /// inline with the same subscriber check.
        /// </summary>
        protected void FireMachineObjectChanged(MachineObjectEventArgs args)
        {
            if (this.MachineObjectChanged != null)
            {
                this.MachineObjectChanged(this, args);
            }
        }

        /// <summary>
        /// Builds the initial parameter list for a new object. Self-initialized, hardware-based and
        /// reference-valued parameters are left out. The rest get their declared default; a string
        /// without a default gets an empty string, and any other type without a default stays
        /// unset.
        /// </summary>
        private static List<IParameter> LoadDefaultsFromMachineObjectDescription(IMachineObjectDescriptionData description)
        {
            List<IParameter> parameters = new List<IParameter>();
            foreach (IParameterDescription descr in description.ParameterDescriptions.Where(m => !m.IsSelfInitialized && !m.IsHardwareBased))
            {
                if (descr.ValueType != typeof(MachineObjectReference))
                {
                    if (descr.HasDefault)
                    {
                        parameters.Add(descr.CreateParameterFromObject(descr.DefaultValue));
                    }
                    else if (descr.ValueType == typeof(string))
                    {
                        parameters.Add(descr.CreateParameterFromObject(string.Empty));
                    }
                }
                
            }
            return parameters;
        }

        /// <summary>
        /// Duplicates a cached object's description and parameters under a new name as a top-level
        /// object with no children and no parent. The target's ID is used unless it is Guid.Empty,
        /// in which case a fresh one is generated; an unknown source throws.
        /// </summary>
        public IMachineObjectData CopyMachineObject(MachineObjectReference machineObjectSource, MachineObjectReference machineObjectTarget)
        {
            IMachineObjectData target;
            MachineObjectData source = _objectDataCache.GetMachineObject(machineObjectSource.ObjectId) as MachineObjectData;
            if (source == null)
            {
                throw new PalResourceNotAvailableException("The specified source object does not exist.");
            }
            target = new MachineObjectData(source.MachineObjectDescription, (machineObjectTarget.ObjectId != Guid.Empty) ? machineObjectTarget.ObjectId : Guid.NewGuid(), machineObjectTarget.ObjectName, source.Parameters, new MachineObjectReference[0], (MachineObjectReference)null);
            _objectDataCache.CreateMachineObject(target, null);
            if (this.MachineObjectChanged != null)
            {
                this.MachineObjectChanged(this, new MachineObjectEventArgs(target, null, MachineObjectChangedType.Created));
            }
            return target;
        }

        /// <summary>
        /// Builds a reference for a vial without storing any object. The name is Vial_ followed by
        /// the target's object name and the index, so target T with index 5 gives Vial_T_5. The
        /// fragment carries a new GUID, so every call yields a distinct reference.
        /// </summary>
        public MachineObjectReference CreateVial(MachineObjectReference target, int index, uint sampleScopeId)
        {
            var address = new StringBuilder();
            address.Append("pal://localhost/machineObject/type/Vial?name=");
            address.AppendFormat("Vial_{0}_{1}", target.ObjectName, index);
            address.Append("#");
            address.Append(Guid.NewGuid());
            return MachineObjectReference.FromAddress(new Uri(address.ToString()));
        }

        /// <summary>
        /// Renaming is left entirely to the cache, which also decides the returned success flag.
        /// </summary>
        public bool RenameMachineObject(MachineObjectReference reference, string newName)
        {
            return _objectDataCache.RenameMachineObject(reference, newName);
        }

        public IMachineObjectData GetVolatileObject(MachineObjectReference machineObjectReference, ParameterFragment parameterFragment, uint sampleScopeId)
        {
            return null;
        }
        public IMachineObjectData GetVolatileObject(MachineObjectReference machineObjectReference, uint sampleScopeId)
        {
            return null;
        }

        /// <summary>
        /// Deletes one object by ID after two side steps. For a tray, the grandparent parameter
        /// named after the holder plus Config is reset to a dash. When there are subscribers, the
        /// object and its parent are read before removal so the Deleted event can carry them.
        /// </summary>
        public void DeleteMachineObject(MachineObjectReference reference)
        {
            if (reference == null)
            {
                throw new ArgumentNullException("reference");
            }
            if (!reference.IsUniqueReference)
            {
                throw new PalInvalidResourceException("Reference does not point to a MachineObject.");
            }
            // A reference with an empty description name fails here in GetMachineObjectDescription
            // with an argument error, before anything is deleted.
            if (GetMachineObjectDescription(reference.DescriptionName).HasCapability("ITray"))
            {
                IMachineObjectData obj = _objectDataCache.GetParentFromMachineObject(reference);
                if(obj!=null)
                {
                    IMachineObjectData objP= _objectDataCache.GetParentFromMachineObject(obj);
                    string paramconfigname = obj.Name + "Config";
                    try
                    {
                        if (objP.MachineObjectDescription.HasParameter(paramconfigname))
                        {
                            objP.SetValue<string>(paramconfigname, "-");
                        }
                    }
                    catch (Exception e)
                    {
                        logger.DebugException("DeleteMachineObject " + paramconfigname, e);
                    }
                }
            }
            MachineObjectData machineObject = null;
            IMachineObjectData machineObjectParent = null;
            if (this.MachineObjectChanged != null)
            {
                machineObject = (MachineObjectData)_objectDataCache.GetMachineObject(reference.ObjectId);
                machineObjectParent = _objectDataCache.GetParentFromMachineObject(machineObject);
            }

            _objectDataCache.DeleteMachineObject(reference.ObjectId);

            if (this.MachineObjectChanged != null)
            {
                // Top-level objects report themselves as the parent reference, matching
                // SaveMachineObject.
                IMachineObjectData parent = machineObjectParent ?? machineObject;
                MachineObjectReference parentRef = parent.GetReference();
                this.MachineObjectChanged(this, new MachineObjectEventArgs(machineObject, parentRef, MachineObjectChangedType.Deleted));
            }
        }

        /// <summary>
        /// Builds one tree per object returned by the non-recursive listing;
        /// CreateMachineObjectTree expands each one through all its descendants.
        /// </summary>
        public IEnumerable<ITree<MachineObjectReference>> GetMachineObjectTrees()
        {
            List<ITree<MachineObjectReference>> results = new List<ITree<MachineObjectReference>>();
            foreach (MachineObjectData data in GetMachineObjects(ParameterFragment.NoParameters, false))
            {
                MachineObjectTree tree = new MachineObjectTree(data.GetReference());
                foreach (MachineObjectReference child in data.Children)
                {
                    tree.AddChild(CreateMachineObjectTree(child));
                }
                results.Add(tree);
            }
            return results;
        }

        /// <summary>
        /// Returns the whole tree that contains the object: it climbs parents to the root first,
        /// then expands downward. An unknown reference yields a single-node tree for it instead of
        /// an error.
        /// </summary>
        public ITree<MachineObjectReference> GetMachineObjectTree(MachineObjectReference reference)
        {
            IMachineObjectData obj = GetMachineObject(reference);
            if (obj == null)
            {
                return new MachineObjectTree(reference);
            }

            // The pattern match ends the climb when the cache returns no parent.
            while (_objectDataCache.GetParentFromMachineObject(obj) is IMachineObjectData o)
            {
                obj = o;
            }
            MachineObjectTree tree = new MachineObjectTree(obj.GetReference());
            foreach (MachineObjectReference child in obj.Children)
            {
                tree.AddChild(CreateMachineObjectTree(child));
            }
            return tree;
        }

        /// <summary>
        /// Recursive expansion; a child reference whose object is not in the cache becomes a leaf
        /// rather than failing.
        /// </summary>
        private MachineObjectTree CreateMachineObjectTree(MachineObjectReference machineObjectReference)
        {
            MachineObjectTree tree = new MachineObjectTree(machineObjectReference);
            IMachineObjectData obj = _objectDataCache.GetMachineObject(machineObjectReference.ObjectId);
            if (obj != null)
            {
                foreach (MachineObjectReference child in obj.Children)
                {
                    tree.AddChild(CreateMachineObjectTree(child));
                }
            }
            return tree;
        }

        public IEnumerable<IMachineObjectData> GetMachineObjects()
        {
            return _objectDataCache.GetMachineObjects(true, recurse: false);
        }

        public IEnumerable<IMachineObjectData> GetMachineObjects(ParameterFragment parameterFragment)
        {
            return GetMachineObjects(parameterFragment, recurse: false);
        }

        /// <summary>
        /// Any fragment other than NoParameters is passed on as a request for parameters; the cache
        /// gets only this true or false choice.
        /// </summary>
        public IEnumerable<IMachineObjectData> GetMachineObjects(ParameterFragment parameterFragment, bool recurse)
        {
            return _objectDataCache.GetMachineObjects(parameterFragment != ParameterFragment.NoParameters, recurse);
        }

        public IEnumerable<IMachineObjectData> GetMachineObjects(MachineObjectReference descriptionReference, ParameterFragment parameterFragment)
        {
            return GetMachineObjects(descriptionReference, parameterFragment, recurse: false);
        }

        /// <summary>
        /// Filters cached objects by description name or capability. An object reference that is
        /// not a description reference is resolved directly to at most one object. As an iterator,
        /// the null check runs on first enumeration.
        /// </summary>
        public IEnumerable<IMachineObjectData> GetMachineObjects(MachineObjectReference descriptionReference, ParameterFragment parameterFragment, bool recurse)
        {
            if (descriptionReference == null)
            {
                throw new ArgumentNullException("descriptionReference");
            }
            else if (!descriptionReference.IsDescriptionReference)
            {                
                // to support also ObjectId reference, for example {%FFFFFFFF-0000-0000-0000-0000FFFFFFFF%}
                var referencedObject = GetMachineObject(descriptionReference);
                // An unknown ID ends the sequence empty rather than throwing.
                if (referencedObject != null)
                {
                    yield return referencedObject;
                }
                yield break;
            }

            foreach (IMachineObjectData obj in _objectDataCache.GetMachineObjects(parameterFragment != ParameterFragment.NoParameters, recurse))
            {
                // One test covers both kinds of description reference: name equality for a
                // description, and HasCapability for a capability.
                if (obj.MachineObjectDescription.Name.Equals(descriptionReference.DescriptionName) || obj.MachineObjectDescription.HasCapability(descriptionReference.CapabilityName))
                {
                    // Without parameters, a copy is yielded with an empty parameter list but the
                    // same ID, name, children, teach points and parent, so callers see the
                    // structure without the values.
                    if (parameterFragment == ParameterFragment.NoParameters)
                    {
                        var item = obj as MachineObjectData;
                        yield return new MachineObjectData(item.MachineObjectDescription, item.ObjectId, item.Name, new Telbezo.Palplus.Base.ParameterFramework.IParameter[0], item.Children, item.GetTeachPoints(RobotResources.LeftHead), item.GetTeachPoints(RobotResources.RightHead), item.Parent);
                    }
                    else
                    {
                        yield return obj;
                    }
                }
            }
        }

        public IEnumerable<IMachineObjectData> GetMachineObjects(MachineObjectReference descriptionReference)
        {
            return GetMachineObjects(descriptionReference, ParameterFragment.All);
        }
        #endregion

        #region Descriptions...
        public IEnumerable<IMachineObjectDescriptionData> GetMachineObjectDescriptions()
        {
            return _objectDataCache.GetMachineObjectDescriptions();
        }

        /// <summary>
        /// Yields descriptions lazily, so the null check takes effect on first enumeration.
        /// </summary>
        public IEnumerable<IMachineObjectDescriptionData> GetMachineObjectDescriptionsByCapability(string capability)
        {
            if (capability == null)
            {
                throw new ArgumentNullException("capability");
            }

            foreach (IMachineObjectDescriptionData description in this._objectDataCache.GetMachineObjectDescriptions())
            {
                if (description.HasCapability(capability))
                {
                    yield return description;
                }
            }
        }

        public IEnumerable<IMachineObjectDescriptionData> GetSupportedMachineObjectChildren(MachineObjectReference reference)
        {
            if (reference == null)
            {
                throw new ArgumentNullException("reference");
            }
            return new IMachineObjectDescriptionData[0];
        }

        /// <summary>
        /// Null or empty names are rejected; for an unknown name the cache's miss result is
        /// returned.
        /// </summary>
        public IMachineObjectDescriptionData GetMachineObjectDescription(string descriptionName)
        {
            if (string.IsNullOrEmpty(descriptionName))
            {
                throw new ArgumentException("invalid className specified");
            }
            return _objectDataCache.GetMachineObjectDescription(descriptionName);
        }

        public IEnumerable<ICapabilityDescriptionData> GetCapabilityDescriptions()
        {
            return _objectDataCache.GetCapabilityDescriptions();
        }

        public ICapabilityDescriptionData GetCapabilityDescription(string capabilityName)
        {
            return _objectDataCache.GetCapabilityDescription(capabilityName);
        }

        public IEnumerable<IActivityDescriptionData> GetActivityDescriptions()
        {
            return this.GetActivityDescriptions(false);
        }

        public IEnumerable<IActivityDescriptionData> GetActivityDescriptions(bool includeUnavailable)
        {
            return this._objectDataCache.GetActivityDescriptions();
        }

        public IActivityDescriptionData GetActivityDescription(string activityName)
        {
            return this.GetActivityDescription(activityName, false);
        }

        /// <summary>
        /// Rejects null or empty names before the cache lookup.
        /// </summary>
        public IActivityDescriptionData GetActivityDescription(string activityName, bool includeUnavailable)
        {
            if (string.IsNullOrEmpty(activityName))
            {
                throw new ArgumentException("invalid ActivityName specified");
            }
            return _objectDataCache.GetActivityDescription(activityName);
        }

        /// <summary>
        /// Available means only that the cache holds a description with this name.
        /// </summary>
        public bool CheckActivityAvailability(string activityName)
        {
            return (_objectDataCache.GetActivityDescription(activityName) != null);
        }

        /// <summary>
        /// Finds activities whose name ends in Utility and whose machineObject parameter lists an
        /// allowed target that fits the given capability or description reference. The break after
        /// each yield returns each activity at most once, and an object reference yields nothing.
        /// Lazy, so the null check runs on enumeration.
        /// </summary>
        public IEnumerable<IActivityDescriptionData> GetUtilityActivities(MachineObjectReference machineObjectReference)
        {
            if (machineObjectReference == null)
            {
                throw new ArgumentNullException("machineObjectReference");
            }

            if (machineObjectReference.IsCapabilityReference)
            {
                // For a capability reference, a target matches when it is a capability that the
                // given one implements, or a description that has the given capability.
                var cap = _objectDataCache.GetCapabilityDescription(machineObjectReference.CapabilityName);
                foreach (IActivityDescriptionData activity in this.GetActivityDescriptions())
                {
                    if (activity.ActivityName.EndsWith("Utility") && activity.HasParameter("machineObject"))
                    {
                        foreach (var targetuo in activity.GetParameterDescription("machineObject").EnumValues.EnumValues)
                        {
                            var target = targetuo as MachineObjectReference;
                            if (target == null) continue;

                            if (target.IsCapabilityReference && cap.Implements(target.CapabilityName))
                            { // target capability must be implemented by cap
                                yield return activity;
                                break;
                            }
                            if (target.IsDescriptionReference)
                            { // target description must have capability
                                var targetd = _objectDataCache.GetMachineObjectDescription(target.DescriptionName);
                                if (targetd != null && targetd.HasCapability(cap.Name))
                                { // result
                                    yield return activity;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            else if (machineObjectReference.IsDescriptionReference)
            {
                // For a description reference, a target matches when it is a capability the
                // description has, or the same description by name.
                var md = _objectDataCache.GetMachineObjectDescription(machineObjectReference.DescriptionName);
                foreach (IActivityDescriptionData activity in _objectDataCache.GetActivityDescriptions())
                {
                    if (activity.ActivityName.EndsWith("Utility") && activity.HasParameter("machineObject"))
                    {
                        foreach (var targetuo in activity.GetParameterDescription("machineObject").EnumValues.EnumValues)
                        {
                            var target = targetuo as MachineObjectReference;
                            if (target == null) continue;

                            // && binds tighter than ||, so this reads as (capability target and md
                            // has it) or (description target with the same name).
                            if (      target.IsCapabilityReference && md.HasCapability(target.CapabilityName)
                                   || target.IsDescriptionReference && md.Name == target.DescriptionName)
                            { // result
                                yield return activity;
                                break;
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region MachineObejctReferences...
        /// <summary>
        /// Lists references of cached objects, other than the owner named by objectReference, that
        /// fit an option in the parameter's allowed values. Options are tried in order, and the
        /// first match for a candidate stops the inner loop.
        /// </summary>
        public IEnumerable<MachineObjectReference> GetMatchingObjects(MachineObjectReference objectReference, ParameterDescription<MachineObjectReference> parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }
            try
            {
                List<MachineObjectReference> result = new List<MachineObjectReference>();
                IMachineObjectData myObject = null;

                if (objectReference != null)
                {
                    myObject = this._objectDataCache.GetMachineObject(objectReference.ObjectId);
                    if(myObject == null)
                    {
                        // A missing owner is only logged; matching continues with no object
                        // excluded.
                        logger.Warn("GetMatchingObjects MachineObject Owner not found. id:{0} ref:{1}", objectReference.ObjectId, objectReference);
                    }
                }

                #region Local Method
                Action<IMachineObjectData> registerResult = (candidate) =>
                {
                    if (candidate != null)
                        result.Add(candidate.GetReference());
                };
                #endregion

                // Candidates come from a recursive listing without parameters, so nested objects
                // are included.
                foreach (IMachineObjectData candidate in this._objectDataCache.GetMachineObjects(false, true))
                {
                    if (candidate == null || candidate == myObject)
                        continue;

                    foreach (MachineObjectReference currentOption in parameter.EnumValues.EnumValues)
                    {
                        if (currentOption == null)
                            continue;

                        var matched = false;
                        // An option that names one object by ID adds that cached object; a null
                        // lookup result is dropped by registerResult.
                        if (!currentOption.IsDescriptionReference)
                        {
                            registerResult(this._objectDataCache.GetMachineObject(currentOption.ObjectId));
                            matched = true;
                        }
                        else if (currentOption.IsCapabilityReference)
                        {
                            // Capability options match against the candidate description's
                            // capability list, compared with string Equals.
                            if (candidate.MachineObjectDescription.Capabilities.Any(c => currentOption.CapabilityName.Equals(c)))
                            {
                                registerResult(candidate);
                                matched = true;
                            }
                        }
                        else if (currentOption.IsDescriptionReference && candidate.MachineObjectDescription.Name == currentOption.DescriptionName)
                        {
                            registerResult(candidate);
                            matched = true;
                        }
                        if (matched)
                            break;
                    }
                }
                return result;
            }
            catch (PalResourceNotAvailableException e)
            {
                logger.Trace("GetMatchingObjects {0}", e.Message);
                logger.TraceException("GetMatchingObjects", e);
                // Missing resources are logged at trace level and rethrown with a generic message.
                throw new PalResourceNotAvailableException("Resource not found.");
            }
            catch (PalException e)
            {
                logger.Trace("GetMatchingObjects {0}", e.Message);
                logger.TraceException("GetMatchingObjects", e);
                // Other PalException-derived errors are logged the same way and become
                // operation-failed exceptions.
                throw new PalOperationFailedException("Internal error while getting MachineObject reference objects.");
            }
        }

        /// <summary>
        /// Yields the description reference of each cached description whose name equals the
        /// option's description name.
        /// </summary>
        public IEnumerable<MachineObjectReference> GetMachineObjectsReferences(MachineObjectReference option)
        {
            if (option == null)
            {
                throw new ArgumentNullException("option");
            }
            foreach (MachineObjectDescriptionData description in this.GetMachineObjectDescriptions())
            {
                if (option.DescriptionName.Equals(description.GetReference().DescriptionName))
                {
                    yield return description.GetReference();
                }
            }
        }
        #endregion

        #region ObjectManagement
        /// <summary>
        /// Picks a unique display name. The base is the translated ObjectName text for the
        /// description, else the description's display name, else the raw description name. It is
        /// followed by the first counter from 1 that no cached object uses; for example, if Tray 1
        /// and Tray 2 exist the result is Tray 3.
        /// </summary>
        public string GenerateObjectName(MachineObjectReference descriptionReference)
        {
            string value = ModelTranslations.ResolveText(CoreMachineObjectResources.ResourceManager, descriptionReference.DescriptionName, null, "ObjectName");
            if (string.IsNullOrEmpty(value))
            {
                var description = GetMachineObjectDescription(descriptionReference.DescriptionName);
                if (description != null)
                {
                    value = description.GetDisplayName();
                }
                else
                {
                    value = descriptionReference.DescriptionName;
                }
            }
            int nameCounter = 1;
            string name;
            while (true)
            {
                name = $"{value.Trim()} {nameCounter}";
                // Each attempt is a full name lookup in the cache, so the cost grows with the
                // counter.
                if (!GetMachineObjectByName(name).Any())
                {
                    break;
                }
                nameCounter++;
            }
            return name.Trim();
        }

        #endregion

        #region protected methods...

        /// <summary>
        /// Writes the root element, then SystemInformation, then ParameterFragment as an integer,
        /// then SystemSettings only when set, then the cache's own XML. ReadXml reads them in this
        /// same order, so any change must be made in both.
        /// </summary>
        private void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartDocument();
            // Every element is written in the ApiNameSpaces.XmlConfigSchemaV1 namespace.
            writer.WriteStartElement("MachineConfiguration", ApiNameSpaces.XmlConfigSchemaV1);

                writer.WriteStartElement("SystemInformation", ApiNameSpaces.XmlConfigSchemaV1);
                ((IXmlSerializable)this.systemInformation).WriteXml(writer);
                writer.WriteEndElement();

                writer.WriteStartElement("ParameterFragment", ApiNameSpaces.XmlConfigSchemaV1);
                // The enum is stored as its integer value, which ReadXml reads back with
                // ReadContentAsInt.
                writer.WriteValue((int)this.SynchronizedParameterFragment);
                writer.WriteEndElement();

                if (this.systemSettings != null)
                {
                    writer.WriteStartElement("SystemSettings", ApiNameSpaces.XmlConfigSchemaV1);
                    ((IXmlSerializable)this.systemSettings).WriteXml(writer);
                    writer.WriteEndElement();
                }

                ((IXmlSerializable)this._objectDataCache).WriteXml(writer);
            writer.WriteEndElement();
            writer.WriteEndDocument();
            writer.Close();
        }

        /// <summary>
        /// Reads in the order WriteXml writes. It skips forward to SystemInformation, then takes
        /// the optional ParameterFragment and SystemSettings elements only when the reader is
        /// positioned on them. The remaining content is handed to the cache.
        /// </summary>
        private void ReadXml(System.Xml.XmlReader reader)
        {
            this.systemInformation = new SystemInformation();
            // Loops until the reader sits on the SystemInformation start element, throwing an
            // XmlException if the stream ends first.
            while (reader.NodeType != System.Xml.XmlNodeType.Element || reader.Name != "SystemInformation")
            {
                if (!reader.Read())
                {
                    throw new System.Xml.XmlException("SystemInformation element not found.");
                }
            }
            ((IXmlSerializable)this.systemInformation).ReadXml(reader);

            // Relies on the preceding ReadXml leaving the reader on the next element; because the
            // reader settings ignore whitespace, no whitespace node sits in between.
            if (reader.NodeType == System.Xml.XmlNodeType.Element && reader.Name == "ParameterFragment")
            {
                // The first Read moves into the text node, ReadContentAsInt consumes it, and the
                // second Read steps past the end tag onto the next element.
                reader.Read();
                SynchronizedParameterFragment = (ParameterFragment)reader.ReadContentAsInt();
                reader.Read();
            }

            if (reader.NodeType == System.Xml.XmlNodeType.Element && reader.Name == "SystemSettings")
            {
                // A file without SystemSettings leaves the previous settings field in place,
                // because neither ReadConfiguration nor this method clears it.
                this.systemSettings = new SystemSettings();
                ((IXmlSerializable)this.systemSettings).ReadXml(reader);
            }

            ((IXmlSerializable)this._objectDataCache).ReadXml(reader);
        }

        public void ResetMachineObjectParameters(MachineObjectReference machineObjectReference)
        {
            throw new NotImplementedException("this method is not implemented yet.");
        }

        public void ResetMachineObjectParameters(MachineObjectReference machineObjectReference, IEnumerable<IParameterDescription> parameters)
        {
            throw new NotImplementedException("this method is not implemented yet.");
        }

        #region Template methods
        public IEnumerable<IMachineObjectData> ImportTemplates(string pathToTemplateDirectory)
        {
            throw new NotImplementedException("this method is not implemented yet.");
        }

        public void RegisterTemplates(List<MachineObjectReference> machineObjects)
        {
            throw new NotImplementedException();
        }

        public void ExportTemplates(List<MachineObjectReference> machineObjects)
        {
            throw new NotImplementedException();
        }

        public void ImportDeviceConfig(List<MachineObjectReference> machineObjects)
        {
            throw new NotImplementedException();
        }

        public void ExportDeviceConfig(List<MachineObjectReference> machineObjects)
        {
            throw new NotImplementedException();
        }

        public void PersistDeviceConfig(List<MachineObjectReference> machineObjects)
        {
            throw new NotImplementedException();
        }
        #endregion

        #endregion
        
        #region ActivityManagement
        /// <summary>
        /// Adds a single activity description to the cache without clearing the others.
        /// </summary>
        internal void RegisterActivity(IActivityDescriptionData activityDescription)
        {
            _objectDataCache.UpdateActivityDescriptions(new IActivityDescriptionData[] { activityDescription });
        }
        #endregion
       
        #region IMachineDataService Members
        public Version GetActivityDataVersion()
        {
            return this._objectDataCache.GetActivityDataVersion();
        }

        public Version GetMachineObjectDataVersion()
        {
            return this._objectDataCache.GetMachineObjectDataVersion();
        }

        public virtual void SetSignal(MachineObjectReference inputSignal, bool signalOn)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Objects that are missing or lack ITeachable are ignored silently.
        /// </summary>
        public void Teach(RobotResources robotResource, MachineObjectReference machineObjectReference, IEnumerable<Vector> teachPoints)
        {
            IMachineObjectData model = GetMachineObject(machineObjectReference);
            if (model == null || !model.MachineObjectDescription.HasCapability("ITeachable"))
            {
                return;
            }
            model.SetTeachPoints(robotResource, teachPoints);
        }

        /// <summary>
        /// Clears both heads' teach points on every ITeachable object; the list is materialized
        /// before any teach points are changed.
        /// </summary>
        public void ResetTeachPoints()
        {
            foreach (IMachineObjectData teachable in GetMachineObjects(MachineObjectReference.FromCapability("ITeachable")).ToList())
            {
                Teach(RobotResources.LeftHead, teachable.GetReference(), new List<Vector>());
                Teach(RobotResources.RightHead, teachable.GetReference(), new List<Vector>());
            }            
        }

        /// <summary>
        /// Clears teach points, then zeroes calibration, reference point, home position and park
        /// slot docking values. Each value is written only where the object already has that
        /// parameter, and zero vectors use millimetres.
        /// </summary>
        public void ResetTeachingAndCalibration(string robotArmModuleIdentification)
        {
            ResetTeachPoints();

            // Ok, reset the key values to default
            Vector zeroVector = new Vector(0, 0, 0, "mm");
            // Tools come from a recursive listing with parameters, filtered by ITool, so nested
            // tools are included.
            foreach (IMachineObjectData tool in GetMachineObjects(ParameterFragment.All, true).Where(x=>x.MachineObjectDescription.HasCapability("ITool")).ToList())
            {
                _CheckAndSaveParameter(tool, "CalibrationLeftHead", zeroVector);
                _CheckAndSaveParameter(tool, "CalibrationRightHead", zeroVector);
            }

            foreach (IMachineObjectData refPoint in GetMachineObjects(MachineObjectReference.FromCapability("IReferencePoint")))
            {
                _CheckAndSaveParameter(refPoint, "ReferencePointId", 0);
                _CheckAndSaveParameter(refPoint, "TeachingReference", zeroVector);
                _CheckAndSaveParameter(refPoint, "TeachingReferenceRightArm", zeroVector);
            }

            foreach (IMachineObjectData robotArm in GetMachineObjects(MachineObjectReference.FromCapability("IRobotArm")))
            {
                _CheckAndSaveParameter(robotArm, "HomePositionExplicitlySet", false);
                _CheckAndSaveParameter(robotArm, "HomePosition", zeroVector);
            }

            foreach (IMachineObjectData parkStation in GetMachineObjects(MachineObjectReference.FromCapability("IParkStation")))
            {
                // Children of each park station are resolved through GetMachineObject and filtered
                // to IParkSlot.
                foreach (IMachineObjectData parkSlot in parkStation.Children.Select(x=>GetMachineObject(x)).Where(x=>x.MachineObjectDescription.HasCapability("IParkSlot")))
                {
                    _CheckAndSaveParameter(parkSlot, "DockingPositionLeftHead", zeroVector);
                    _CheckAndSaveParameter(parkSlot, "DockingPositionRightHead", zeroVector);
                }
            }
        }

        /// <summary>
        /// Sets only parameters the object already carries, so objects whose descriptions lack that
        /// parameter are left unchanged.
        /// </summary>
        private static void _CheckAndSaveParameter(IMachineObjectData machineObject, string parameterName, object value)
        {
            if (machineObject.Parameters.Any(x=>x.Name==parameterName))
            {
                machineObject.SetValue(parameterName, value);
            }
        }

        public void SetStackDrawerMagnetPlateLocation(MachineObjectReference stackDrawer, StackDrawerMagnetPlateLocation location)
        {
            throw new NotImplementedException();
        }
        #endregion

        /// <summary>
        /// Returns the names of the available valve drive configuration files stored locally on the specified robot arm module.
        /// </summary>
        public string[] GetValveDriveConfigurationFileNames()
        {
            // Seeds the built-in configuration on the first call only, then lists all stored
            // names; a file saved earlier under the same name is kept.
            if (!valveDriveConfigFiles.ContainsKey(dummyValveDriveConfigFileName))
                valveDriveConfigFiles.Add(dummyValveDriveConfigFileName, System.Text.Encoding.UTF8.GetBytes(dummyValveDriveConfigData));
            return valveDriveConfigFiles.Keys.ToArray();
        }

        /// <summary>
        /// Saves the configuration file to the specified robot arm module.
        /// </summary>
        /// <param name="filename">Name of file to save. Must be less than 128 characters in length.</param>
        /// <param name="data">XML data to save to the file.</param>
        public void SaveValveDriveConfiguration(string filename, byte[] data)
        {            
            // Saving under an existing name replaces the stored bytes; the given array itself is
            // stored, not a copy.
            if (valveDriveConfigFiles.ContainsKey(filename))
                valveDriveConfigFiles.Remove(filename);

            valveDriveConfigFiles.Add(filename, data);            
        }

        /// <summary>
        /// Loads a configuration file from the specified robot arm module.
        /// </summary>
        /// <param name="filename">Name of file to load.</param>
        /// <returns>Contents of file.</returns>
        public Stream GetValveDriveConfiguration(string filename)
        {            
            // Each call returns a new MemoryStream over the stored array. An unknown name returns
            // null, and so does the built-in name before the names list has been requested.
            if (valveDriveConfigFiles.ContainsKey(filename))
                return new MemoryStream(valveDriveConfigFiles[filename]);
            else
                return null;
        }

        /// <summary>
        /// Deletes a configuration file from the specified robot arm module.
        /// </summary>
        /// <param name="filename">Name of file to delete.</param>
        public void DeleteValveDriveConfiguration(string filename)
        {
            // Deleting an unknown name does nothing.
            if (valveDriveConfigFiles.ContainsKey(filename))
                valveDriveConfigFiles.Remove(filename);
        }
        #endregion
    }
}
