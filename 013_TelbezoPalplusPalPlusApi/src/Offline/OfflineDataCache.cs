using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Telbezo.Palplus.Base;
using Telbezo.Palplus.Base.Diagnostics;
using Telbezo.Palplus.Base.Exceptions;
using Telbezo.Palplus.Base.ParameterFramework;

namespace Telbezo.Palplus.PalPlusApi.Offline
{
	/// <summary>
	/// Simple in-memory cache for all data that is required for the offline data service.
	/// </summary>
	internal class OfflineDataCache : IXmlSerializable
	{
		#region Fields

		private static readonly NLog.Logger logger = NLog.LogManager.GetLogger(typeof(OfflineDataCache).FullName);

		private readonly ReadWriteLock _machineDataObjectsLock = new ReadWriteLock();

		/// <summary>
		/// Manages the version of the ActivityDescriptions
		/// </summary>
		private readonly DescriptionVersionCalculator _activityVersion = new DescriptionVersionCalculator();

		/// <summary>
		/// Manages the versions of the MachineObjectDescriptions
		/// </summary>
		private readonly DescriptionVersionCalculator _machineVersion = new DescriptionVersionCalculator();

		/// <summary>
		/// The internal data cache.
		/// </summary>
		internal readonly DescriptionDataCache _descriptionDataCache = new DescriptionDataCache();

		/// <summary>
		/// Collection that stores all <see cref="IMachineObjectData"/> objects.
		/// </summary>
		private readonly Dictionary<Guid, IMachineObjectData> machineObjectDataObjects = new Dictionary<Guid, IMachineObjectData>();

		/// <summary>
		/// Stores a map of children-to-parent device-objects' IDs.
		/// </summary>
		private readonly Dictionary<Guid, Guid> children = new Dictionary<Guid, Guid>();

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Constructor of OfflineDataCache class.
		/// </summary>
		internal OfflineDataCache()
		{
		}

		#endregion Constructors

		#region Methods

		#region public

		/// <summary>
		/// Updates the descriptions in the cache.
		/// </summary>
		/// <param name="machineObjectDescriptions">MachineObject descriptions</param>
		/// <param name="activityDescriptions">Activity descriptions</param>
		/// <param name="capabilityDescriptionData">Capability data</param>
		internal void UpdateDescriptions(IEnumerable<IMachineObjectDescriptionData> machineObjectDescriptions, IEnumerable<IActivityDescriptionData> activityDescriptions, IEnumerable<ICapabilityDescriptionData> capabilityDescriptionData)
		{
			// Descriptions are stored before machine objects, so objects read later can find their
			// descriptions by name.
			UpdateActivityDescriptions(activityDescriptions);
			UpdateMachineObjectDescriptions(machineObjectDescriptions);
			UpdateCapabilityDescriptions(capabilityDescriptionData);
		}

		/// <summary>
		/// Gets a value indicating whether the cached offline-information have already been cached.
		/// </summary>
		public bool IsLoaded
		{
			get
			{
				using (_machineDataObjectsLock.ReadLock())
				{
					// Either cached machine objects or at least one activity description counts as
					// loaded.
					return this.machineObjectDataObjects.Count > 0 || this._descriptionDataCache.GetActivityDescriptions(true).Any();
				}
			}
		}

		/// <summary>
		/// Clears state of Information cache.
		/// </summary>
		public void Clear()
		{
			this._descriptionDataCache.Clear();
			this._activityVersion.Clear();
			// The dictionary is modified here under the write lock.
			using (_machineDataObjectsLock.WriteLock())
			{
				this.machineObjectDataObjects.Clear();
			}
			this._machineVersion.Clear();
			// The parent map is cleared under its own lock.
			lock (this.children)
			{
				this.children.Clear();
			}
		}

		/// <summary>
		/// Gets the version of the ActivityDescription
		/// </summary>
		/// <returns>Version of activities.</returns>
		public Version GetActivityDataVersion()
		{
			return this._activityVersion.DataVersion;
		}

		/// <summary>
		/// Gets the version of the MachineObjectDescriptions
		/// </summary>
		/// <returns>Version of machine object.</returns>
		public Version GetMachineObjectDataVersion()
		{
			return this._machineVersion.DataVersion;
		}

		/// <summary>
		/// Updates the given MachineObject-descriptions in the offline-cache.
		/// </summary>
		/// <param name="machineObjectDescription">Given descriptions.</param>
		private void UpdateMachineObjectDescriptions(IEnumerable<IMachineObjectDescriptionData> machineObjectDescription)
		{
			// Every description passes the same base version; the calculator works out the
			// resulting data version from name and parameter descriptions.
			Version newVersion = new Version(1, 0);

			foreach (IMachineObjectDescriptionData description in machineObjectDescription)
			{
				this._descriptionDataCache.UpdateMachineObjectDescription(description);
				this._machineVersion.IncreaseDataVersion(description.Name, newVersion, description.ParameterDescriptions);
			}
		}

		/// <summary>
		/// Updates the given Capability-descriptions in the offline-cache.
		/// </summary>
		/// <param name="capabilityDescriptions">Given descriptions.</param>
		private void UpdateCapabilityDescriptions(IEnumerable<ICapabilityDescriptionData> capabilityDescriptions)
		{
			foreach (ICapabilityDescriptionData description in capabilityDescriptions)
			{
				this._descriptionDataCache.UpdateCapabilityDescription(description);
			}
		}

		/// <summary>
		/// Updates the given activity-descriptions in the offline-cache.
		/// </summary>
		/// <param name="activityDescription">Name of activities.</param>
		internal void UpdateActivityDescriptions(IEnumerable<IActivityDescriptionData> activityDescription)
		{
			Version newVersion = new Version(1, 0);

			foreach (IActivityDescriptionData description in activityDescription)
			{
				this._descriptionDataCache.UpdateActivityDescription(description);
				this._activityVersion.IncreaseDataVersion(description.ActivityName, newVersion, description.ParameterDescriptions);
			}
		}

		/// <summary>
		/// Update the MachineObject cache.
		/// </summary>
		/// <param name="remotePalPlusMachineService">Remote Machine service.</param>
		/// <param name="args">Event argument.</param>
		internal void UpdateCacheWithDataLogChange(IMachineDataService remotePalPlusMachineService, DataLogMachineObjectEventArgs args)
		{
			logger.Debug("UpdateCacheWithDataLogChange: {0}", args);
			try
			{
				// The modified object always replaces any cached entry; the tool-handling child is
				// then handled according to the change type.
				UpdateMachineObjects(new[] { args.ModifiedMachineObject }, true);

				DataLogToolHandlingMachineObjectEventArgs tooleventArgs = args as DataLogToolHandlingMachineObjectEventArgs;

				if (tooleventArgs != null)
				{
					switch (args.ChangedType)
					{
						case MachineObjectChangedType.ObjectCreated:
						case MachineObjectChangedType.ObjectModified:
							if (tooleventArgs.Child != null)
							{
								UpdateMachineObjects(new[] { tooleventArgs.Child }, true);
							}
							break;
						case MachineObjectChangedType.ObjectDeleted:
							DeleteMachineObject(tooleventArgs.Child);
							break;
						default:
							// Any exception, this one included, is caught below and only logged,
							// so the cache may be left partly updated.
							throw new ArgumentOutOfRangeException();
					}
				}
			}
			catch (Exception ex)
			{
				logger.Error("UpdateCacheWithDataLogChange Error! " + ex.Message);
			}
		}

		/// <summary>
		/// Loads information of the child objects.
		/// </summary>
		/// <param name="remotePalPlusMachineService">Remote PalPlus Machine service.</param>
		/// <param name="parent">Specified Machine object data.</param>
		/// <param name="references">Reference of the object.</param>
		private void LoadChildObjects(IMachineDataService remotePalPlusMachineService, IMachineObjectData parent, IEnumerable<MachineObjectReference> references)
		{
			foreach (MachineObjectReference mobj in references)
			{
				logger.Trace("Reloading child object :" + mobj);
				IMachineObjectData childObjectData = remotePalPlusMachineService.GetMachineObject(mobj, ParameterFragment.All);

				using (_machineDataObjectsLock.WriteLock())
				{
					// Child objects are fetched remotely one at a time, each with all parameters,
					// and stored under their own id.
					machineObjectDataObjects[childObjectData.ObjectId] = childObjectData;
				}
				lock (this.children)
				{
					// The parent map is written under its own lock.
					this.children[childObjectData.ObjectId] = parent.ObjectId;
				}
			}
		}

		/// <summary>
		/// Update the MachineObject cache.
		/// </summary>
		/// <param name="remotePalPlusMachineService">Remote Machine service.</param>
		/// <param name="args">Event argument.</param>
		internal void UpdateCacheWithMachineObjectChange(IMachineDataService remotePalPlusMachineService, MachineObjectEventArgs args)
		{
			logger.Debug("UpdateCacheWithMachineObjectChange " + args);
			try
			{
				MachineObjectData parent = null;
				if (args.Parent != null)
				{
					// The parent may be missing from the cache; the created case fetches it
					// remotely in that case.
					parent = (MachineObjectData)GetMachineObject(args.Parent.ObjectId);
				}

				MachineObjectData newObject = (MachineObjectData)args.ModifiedMachineObject;
				MachineObjectReference modObjRef = newObject.GetReference();

				switch (args.ChangedType)
				{
					case MachineObjectChangedType.ObjectCreated:
						// create object
						using (_machineDataObjectsLock.WriteLock())
						{
							this.machineObjectDataObjects[newObject.ObjectId] = newObject;
						}
						// An object that names itself as parent gets no parent link, which avoids
						// a self-cycle in the parent map.
						if (args.Parent != null && args.Parent.ObjectId != newObject.ObjectId)
						{
							if (parent == null)
							{
								parent = (MachineObjectData)remotePalPlusMachineService.GetMachineObject(args.Parent,
								                                                                         ParameterFragment.All);
							}
							if (parent != null && !parent.Children.Contains(modObjRef))
							{
								parent.AddChild(modObjRef);
							}
							lock (this.children)
							{
								this.children[newObject.ObjectId] = args.Parent.ObjectId;
							}
						}
						// The whole subtree of a created object is loaded, because the event
						// carries only references to its children.
						LoadChildObjects(remotePalPlusMachineService, newObject, newObject.Children);
						break;

					case MachineObjectChangedType.ObjectModified:
						MachineObjectData oldObject = (MachineObjectData)GetMachineObject(newObject.ObjectId);
						if (oldObject != null)
						{
							// Renaming happens before the new object replaces the old one, so the
							// parent and the children still point to cached instances.
							if (!Equals(oldObject.Name, newObject.Name))
							{
								RenameMachineObjectInternal(oldObject, newObject, newObject.Name);
							}

							// Example: old children {A,B}, new children {B,C}: C is loaded and A
							// is deleted.
							List<MachineObjectReference> newChildren =
								newObject.Children.Except(oldObject.Children).ToList();
							if (newChildren.Any())
							{
								logger.Trace("Loading {0} new Children of {1}", newChildren.Count, newObject);
								LoadChildObjects(remotePalPlusMachineService, newObject, newChildren);
							}

							List<MachineObjectReference> lostChildren =
								oldObject.Children.Except(newObject.Children).ToList();
							foreach (MachineObjectReference lostChild in lostChildren)
							{
								logger.Trace("Removing lost Child {0} from Parent {1}", lostChild, oldObject);
								DeleteMachineObject(lostChild.ObjectId);
							}
						}
						else
						{
							logger.Warn("Object {0} was not cached, also reloading all childerens therfore.",
							            newObject.ObjectId);
							LoadChildObjects(remotePalPlusMachineService, newObject, newObject.Children);
						}
						// The new object replaces the old one only after the child differences
						// have been applied.
						UpdateMachineObjects(new[] { newObject });
						break;

					case MachineObjectChangedType.ObjectDeleted:
						DeleteMachineObject(newObject);
						break;
				}
			}
			catch (Exception ex)
			{
				logger.Error("UpdateCacheWithMachineObjectChange Error! " + ex.Message);
			}
		}

		/// <summary>
		/// Updates all given <see cref="IMachineObjectData"/>s or adds them if they do not already exist.
		/// </summary>
		/// <param name="machineObjects">Target machine objects.</param>
		internal void UpdateMachineObjects(IEnumerable<IMachineObjectData> machineObjects)
		{
			UpdateMachineObjects(machineObjects, true);
		}

		/// <summary>
		/// Updates all given <see cref="IMachineObjectData"/>s or adds them if they do not already exist.
		/// </summary>
		/// <param name="machineObjects">Target machine objects.</param>
		/// <param name="overrideIfExisting">give a override indication</param>
		internal void UpdateMachineObjects(IEnumerable<IMachineObjectData> machineObjects, bool overrideIfExisting)
		{
			// The cast throws for any implementation other than MachineObjectData.
			foreach (MachineObjectData objData in machineObjects)
			{
				using (_machineDataObjectsLock.WriteLock())
				{
					// Without override an existing entry is kept only through the else branch,
					// which also overwrites it, so both paths end up storing the object.
					if (!overrideIfExisting && !machineObjectDataObjects.ContainsKey(objData.ObjectId))
					{
						machineObjectDataObjects.Add(objData.ObjectId, objData);
						logger.Trace("UpdateMachineObjects - Added new Object :" + objData.GetReference());
					}
					else
					{
						machineObjectDataObjects[objData.ObjectId] = objData;
					}
				}
			}

			// Update the children's collection as it's not directly serialized
			foreach (MachineObjectData objData in machineObjects)
			{
				// Parent links are rebuilt from each object's child references, because the parent
				// map is not written to XML.
				foreach (MachineObjectReference childReference in objData.Children)
				{
					lock (this.children)
					{
						this.children[childReference.ObjectId] = objData.ObjectId;
					}
				}
			}
		}

		/// <summary>
		/// Gets all <see cref="IMachineObjectData"/>s.
		/// </summary>
		/// <param name="includeParameters">Specify if parameters should be included.</param>
		/// <param name="recurse">Specifie if recurse needed.</param>
		/// <returns>Collection of machine objects.</returns>
		public IEnumerable<IMachineObjectData> GetMachineObjects(bool includeParameters, bool recurse)
		{
			using (_machineDataObjectsLock.ReadLock())
			{
				// Iteration works on a snapshot, but the read lock stays held until enumeration
				// finishes or the enumerator is disposed.
				foreach (MachineObjectData machineObject in this.machineObjectDataObjects.Values.ToList())
				{
					if (!recurse && HasParentEntry(machineObject.ObjectId))
					{
						continue;
					}

					if (includeParameters)
					{
						yield return machineObject;
					}
					else
					{
						// The copy has no parameters but keeps id, name, children, teach points
						// and parent.
						yield return new MachineObjectData(machineObject.MachineObjectDescription, machineObject.ObjectId,
							machineObject.Name, new IParameter[0], machineObject.Children,
							machineObject.GetTeachPoints(RobotResources.Left),
							machineObject.GetTeachPoints(RobotResources.Right), machineObject.Parent);
					}
				}
			}
		}

		/// <summary>
		/// Gets all <see cref="IMachineObjectData"/> by the given name.
		/// </summary>
		/// <param name="name">Name of object.</param>
		/// <returns>Collection of Machine object data.</returns>
		internal IEnumerable<IMachineObjectData> GetMachineObjectByName(string name)
		{
			using (_machineDataObjectsLock.ReadLock())
			{
				// The query runs while the lock is held.
				return this.machineObjectDataObjects.Values.Where(machineObjectData => machineObjectData.Name == name).ToList();
			}
		}

		/// <summary>
		/// Gets the <see cref="IMachineObjectData"/> object identified by the given object guid.
		/// </summary>
		/// <param name="guid">Guid of the Machine object.</param>
		/// <returns>The object data.</returns>
		internal IMachineObjectData GetMachineObject(Guid guid)
		{
			IMachineObjectData machineObject;
			using (_machineDataObjectsLock.ReadLock())
			{
				this.machineObjectDataObjects.TryGetValue(guid, out machineObject);
			}
			return machineObject;
		}

		/// <summary>
		/// Gets the cached <see cref="IMachineObjectDescriptionData"/> by the given name.
		/// </summary>
		/// <param name="name">Name of the object.</param>
		/// <returns>Machine object description data.</returns>
		internal IMachineObjectDescriptionData GetMachineObjectDescription(string name)
		{
			return _descriptionDataCache.GetMachineObjectDescription(name);
		}

		/// <summary>
		/// Gets cached <see cref="IActivityDescriptionData"/> objects by the given name.
		/// </summary>
		/// <param name="name">Name of the object.</param>
		/// <returns>Activity description data.</returns>
		internal IActivityDescriptionData GetActivityDescription(string name)
		{
			return _descriptionDataCache.GetActivityDescription(name, true);
		}

		/// <summary>
		/// Returns all activity descriptions
		/// </summary>
		/// <returns>Activity description data.</returns>
		internal IEnumerable<IActivityDescriptionData> GetActivityDescriptions()
		{
			return _descriptionDataCache.GetActivityDescriptions(true);
		}


		/// <summary>
		/// Gets all cached <see cref="IMachineObjectDescriptionData"/> objects.
		/// </summary>
		/// <returns>Collection of machine description data.</returns>
		public IEnumerable<IMachineObjectDescriptionData> GetMachineObjectDescriptions()
		{
			return _descriptionDataCache.GetMachineObjectDescriptions();
		}

		/// <summary>
		/// Gets all cached <see cref="ICapabilityDescriptionData"/> objects.
		/// </summary>
		/// <returns>Collection of capability description data.</returns>
		public IEnumerable<ICapabilityDescriptionData> GetCapabilityDescriptions()
		{
			return _descriptionDataCache.GetCapabilityDescriptions();
		}

		/// <summary>
		/// Gets cached <see cref="ICapabilityDescriptionData"/> objects.
		/// </summary>
		/// <param name="name">Name of the Capability.</param>
		/// <returns>Capability description data.</returns>
		public ICapabilityDescriptionData GetCapabilityDescription(string name)
		{
			return _descriptionDataCache.GetCapabilityDescription(name);
		}

		/// <summary>
		/// Creates a new <see cref="IMachineObjectData"/>-Object in offline cache.
		/// </summary>
		/// <param name="newMachineObject">MachineObject to create.</param>
		/// <param name="parent"> Parent of the newly created device-object. Usually that is a MachineObject or Controller, there must be no specific parent.</param>
		public void CreateMachineObject(IMachineObjectData newMachineObject, MachineObjectReference parent)
		{
			if (newMachineObject == null)
			{
				throw new ArgumentNullException("newMachineObject");
			}

			// The upgradeable lock lets the existence check and the insert happen as one step.
			using (_machineDataObjectsLock.UpgradeableReadLock())
			{
				IMachineObjectData parentData;
				if (!machineObjectDataObjects.ContainsKey(newMachineObject.ObjectId))
				{
					using (_machineDataObjectsLock.WriteLock())
					{
						machineObjectDataObjects.Add(newMachineObject.ObjectId, newMachineObject);
					}
				}
				if (parent != null && machineObjectDataObjects.TryGetValue(parent.ObjectId, out parentData))
				{	
					// Dictionary.Add throws if the object already has a parent entry.
					lock (this.children)
					{
						children.Add(newMachineObject.ObjectId, parent.ObjectId);
					}
					((MachineObjectData)parentData).AddChild(newMachineObject.GetReference());
				}
			}
		}

		/// <summary>
		/// Deletes the given <see cref="IMachineObjectData"/>-Object from offline cache.
		/// </summary>
		/// <param name="machineObject">MachineObject to delete.</param>
		public void DeleteMachineObject(IMachineObjectData machineObject)
		{
			if (machineObject == null)
			{
				throw new ArgumentNullException("machineObject");
			}

			DeleteMachineObject(machineObject.ObjectId);
		}

		/// <summary>
		/// Deletes the <see cref="IMachineObjectData"/>-Object wit the given object Id from offline cache.
		/// </summary>
		/// <param name="objectId">Guid of the machineobject to delete.</param>
		internal void DeleteMachineObject(Guid objectId)
		{
			logger.Trace("DeleteMachineObject "+ objectId);
			using (_machineDataObjectsLock.WriteLock())
			{
				// Only this object is removed; its own children stay in the cache.
				this.machineObjectDataObjects.Remove(objectId);
			}

			Guid parentId;
			bool hadParent;
			lock (this.children)
			{
				hadParent = this.children.TryGetValue(objectId, out parentId);
				this.children.Remove(objectId);
			}
			if (hadParent)
			{
				using (_machineDataObjectsLock.ReadLock())
				{
					IMachineObjectData parent;
					if (this.machineObjectDataObjects.TryGetValue(parentId, out parent))
					{
						((MachineObjectData)parent).RemoveChild(objectId);
					}
				}
			}
		}

		/// <summary>
		/// The parent's child reference is replaced because it carries the old name, and each
		/// child's Parent reference is updated to the new one.
		/// </summary>
		private void RenameMachineObjectInternal(MachineObjectData oldObject, MachineObjectData newObject, string newName)
		{
			if (oldObject == null)
			{
				throw new ArgumentNullException("oldObject");
			}
			if (oldObject == null)
			{
				throw new ArgumentNullException("newObject");
			}
			if (string.IsNullOrEmpty(newName))
			{
				throw new ArgumentNullException("newName");
			}

			// When oldObject and newObject are the same instance, comparing against newName is
			// what detects a no-op.
			if (Equals(oldObject.Name, newName))
			{
				return;
			}

			newObject.Name = newName;
			MachineObjectReference newObjReference = newObject.GetReference();

			Guid oldParentId;
			if (TryGetParentId(oldObject.ObjectId, out oldParentId))
			{
				MachineObjectData oldParent = (MachineObjectData)GetMachineObject(oldParentId);
				if (oldParent != null)
				{
					MachineObjectReference oldLink = oldParent.Children.FirstOrDefault(c => c.ObjectId == oldObject.ObjectId);
					if (oldLink != null)
					{
						oldParent.RemoveChild(oldLink);
					}
					oldParent.AddChild(newObjReference);
				}
			}

			foreach (MachineObjectReference child in newObject.Children)
			{
				MachineObjectData newChild = (MachineObjectData)GetMachineObject(child.ObjectId);
				if (newChild != null)
				{
					newChild.Parent = newObjReference;
				}
			}
		}

		/// <summary>
		/// Updates the <see cref="IMachineObjectData.Name"/> for the specified <paramref name="machineObject"/>.
		/// </summary>
		/// <param name="machineObject">Target machine object.</param>
		/// <param name="newName">New name of the object.</param>
		/// <returns>Result of the action.</returns>
		public bool RenameMachineObject(MachineObjectReference machineObject, string newName)
		{
			MachineObjectData oldObject = (MachineObjectData)GetMachineObject(machineObject.ObjectId);
			if (oldObject == null)
			{
				logger.Warn("Couldn't retrieve machine-object by the given reference!");
				return false;
			}

			RenameMachineObjectInternal(oldObject, oldObject, newName);
			return true;
		}

		#region IXmlSerializable Members

		public XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}

			// An empty ActivityDescriptions element still has the other sections after it.
			if (reader.IsEmptyElement && reader.Name != "ActivityDescriptions")
			{
				reader.Read();
				return;
			}

			this._descriptionDataCache.ReadXml(reader);

			if (!reader.ReadToFollowing("MachineObjects"))
			{
				throw new XmlException("missing element MachineObjects");
			}

			if (reader.IsEmptyElement)
			{
				reader.Read();
				return;
			}

			reader.Read();			
			// An empty MachineObjects element with separate start and end tags leaves nothing to
			// read.
			if (reader.NodeType != XmlNodeType.EndElement && reader.Name != "MachineObjects") // make sure we don't enter the loop if the Cache is empty.
			{
				List<IMachineObjectData> objDataList = new List<IMachineObjectData>();
				while (reader.NodeType != XmlNodeType.EndElement && reader.Name != "MachineObjects")
				{
					// Any element name ending in "MachineObject" is accepted.
					if (reader.NodeType != XmlNodeType.Element || !reader.Name.EndsWith("MachineObject"))
					{
						throw new XmlException("Expected MachineObject element");
					}
					// Deserialize moves the reader past the element, which advances the loop.
					MachineObjectData data = MachineObjectData.XmlSerializer.Deserialize(reader) as MachineObjectData;

					if (data != null)
					{
						IMachineObjectDescriptionData description =
							_descriptionDataCache.GetMachineObjectDescription(data.DescriptionName);

						// Parameters can only be finished once the description is known; otherwise
						// the object stays partly deserialized.
						if (description != null)
						{
							((IPartialSerialized)data).CompleteDeserialization(new object[] { description });
						}
					}
					objDataList.Add(data);
				}
				// Objects are added in one batch, so parent links are built only once every object
				// has been read.
				UpdateMachineObjects(objDataList);
			}
		}

		/// <summary>
		/// Descriptions are written first because ReadXml reads them first and needs them to
		/// complete the objects.
		/// </summary>
		public void WriteXml(XmlWriter writer)
		{
			if (writer == null)
			{
				throw new ArgumentNullException("writer");
			}

			this._descriptionDataCache.WriteXml(writer);

			writer.WriteStartElement("MachineObjects");

			if (machineObjectDataObjects != null)
			{
				using (_machineDataObjectsLock.ReadLock())
				{
					foreach (IMachineObjectData objectData in machineObjectDataObjects.Values)
					{
						writer.WriteStartElement("MachineObject");

						((IXmlSerializable)objectData).WriteXml(writer);

						writer.WriteEndElement();
					}
				}
			}

			writer.WriteEndElement();
			writer.Flush();
		}

		#endregion

		/// <summary>
		/// Gets the <see cref="IMachineObjectData"/> by the <see cref="MachineObjectReference.ObjectId"/> of the given <paramref name="reference"/>
		/// </summary>
		/// <param name="reference">Reference object. The ObjectId property must not be equal to <see cref="Guid.Empty"/>.</param>
		/// <returns>Null if not found</returns>
		public IMachineObjectData GetMachineObjectByReference(MachineObjectReference reference)
		{
			KeyValuePair<Guid, IMachineObjectData>[] moKvps = null;

			using (_machineDataObjectsLock.ReadLock())
			{
				moKvps =
					this.machineObjectDataObjects.Where(p => p.Value.ObjectId == reference.ObjectId).ToArray();
			}
			if (!moKvps.Any())
			{
				return null;
			}

			// Dictionary keys are unique, so duplicates can only come from an entry whose value
			// ObjectId differs from its key.
			if (moKvps.Length > 1)
			{
				// There is no oter function that inherits this exception, so we don't need to create a newone.
				throw new PalOperationFailedException("Several machine objects with same GUID");
			}
			return moKvps.ElementAt(0).Value;
		}

		/// <summary>
		/// Specifies if the given object is root <see cref="IMachineObjectData"/> in offline cache.
		/// </summary>
		/// <param name="machineObject">The machine object to check.</param>
		/// <returns>True if the object is a root object.</returns>
		public bool IsRootMachineObject(IMachineObjectData machineObject)
		{
			// Any object without a parent entry counts as a root, including objects that are not
			// cached.
			return !HasParentEntry(machineObject.ObjectId);
		}

		private bool HasParentEntry(Guid objectId)
		{
			lock (this.children)
			{
				return this.children.ContainsKey(objectId);
			}
		}

		private bool TryGetParentId(Guid objectId, out Guid parentId)
		{
			lock (this.children)
			{
				return this.children.TryGetValue(objectId, out parentId);
			}
		}

		/// <summary>
		/// Returns parent MachineObjectData for the given reference.
		/// </summary>
		/// <param name="reference">Given MachineObjectReference.</param>
		/// <returns>Matching IMachineObjectData.</returns>
		internal IMachineObjectData GetParentFromMachineObject(MachineObjectReference reference)
		{
			if (reference == null)
			{
				throw new ArgumentNullException("reference");
			}
			if (!reference.IsUniqueReference)
			{
				throw new PalInvalidResourceException("The specified MachineObjectReference object need to have a unique ID for the object to be created.");
			}

			Guid parentId;
			if (TryGetParentId(reference.ObjectId, out parentId))
			{
				return GetMachineObject(parentId);
			}
			return null;
		}

		/// <summary>
		/// Returns parent MachineObjectData for the given MachineObjectData.
		/// </summary>
		/// <param name="machineObjectToFind">Given IMachineObjectData object.</param>
		/// <returns>Matching IMachineObjectData.</returns>
		internal IMachineObjectData GetParentFromMachineObject(IMachineObjectData machineObjectToFind)
		{
			if (machineObjectToFind == null)
			{
				throw new ArgumentNullException("machineObjectToFind");
			}

			Guid parentId;
			if (TryGetParentId(machineObjectToFind.ObjectId, out parentId))
			{
				return GetMachineObject(parentId);
			}

			return null;
		}

		#endregion public

		#endregion Methods
	}
}
