using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Mivotor.Torrerix.Common.InjectionQuery;
using Mivotor.Torrerix.Functionality.Exporting.WorklistImport;
using Mivotor.Common.Serialization;
using log4net;
using Brimerel.Torrerix.Sdk.Data;
using Brimerel.Torrerix.Sdk.Data.Collections;
using Brimerel.Torrerix.Sdk.Evaluation;
using Brimerel.Torrerix.Sdk.Interfaces.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Common.Collections;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Interfaces.Evaluation;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments;
using Brimerel.Torrerix.Sdk.Interfaces.UserManagement;
using Brimerel.Torrerix.Sdk.Properties;
using Brimerel.Torrerix.Sdk.UserManagement;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Utilities;


namespace Brimerel.Torrerix.Sdk.Data
{
	/// <summary>
	/// Factory behind the programming interface for data items. It wraps data-model objects in
	/// their interface types, and all data-model work runs through PerformAction. An instance can
	/// only be built while the user is logged on.
	/// </summary>
	internal class ItemFactory : IItemFactory
	{
		/// <summary>
		/// List of all registered Data Vault Servers
		/// </summary>
		Brimerel.Torrerix.Sdk.Interfaces.Common.Collections.IReadOnlyList<IDataVaultServer> m_DataVaultServerListAdapter = null;

		/// <summary>
		/// The internal item cache.
		/// </summary>
		internal ItemCache<ItemKey, IDataItem> ItemCache { get; private set; }

		private static readonly ILog s_Logger = LogManager.GetLogger(typeof(ItemFactory));

		/// <summary>
		/// Creates a new item factory.
		/// </summary>
        /// <param name="access">
        /// The <see cref="IDiscoveryAccess"/> interface of the companion module.
        /// </param>
        /// <param name="logon">The logon used to verify that the user is logged on.</param>
        /// <exception cref="NotLoggedOnException">When the user is not logged on yet.</exception>
		public ItemFactory(IDiscoveryAccess access, ILogon logon)
        {
            // The logon is checked before the shared cache is touched, so a failed logon creates
            // no cache.
            if (!logon.IsLoggedOn)
                throw new NotLoggedOnException();

			// The data-model cache is static and shared by the whole process. It is created here
			// only when no one has created it yet.
			if (Mivotor.Torrerix.Data.ItemCache.Current == null)
			{
				s_Logger.Info("Create new item cache");

				// A new cache takes its SDK-internal flag from SdkHelper, so both agree from the
				// start.
				Mivotor.Torrerix.Data.ItemCache.Current = new Mivotor.Torrerix.Data.ItemCache
				{
					IsSdkInternal = SdkHelper.IsSdkCache
				};
			}
			else
			{ // We already have a cache, which is possibly by the GUI. Reevaluate if it is Sdk internal.
				// When a cache already exists, the flag goes the other way: SdkHelper is
				// overwritten from the existing cache, so SdkHelper never disagrees with the cache
				// in use.
				SdkHelper.IsSdkCache = Mivotor.Torrerix.Data.ItemCache.Current.IsSdkInternal;
			}

			// Each factory gets its own wrapper cache, separate from the shared data-model cache
			// above.
			this.ItemCache = new ItemCache<ItemKey,IDataItem>();
		}

		private static IFolder CreateFolderWithParent(string folderName, IParentItem parent)
		{
			// Null and empty names are rejected before anything is created.
			if (folderName == null)
				throw new ArgumentNullException("folderName");

			if (folderName == string.Empty)
				throw new ArgumentException("folderName");

			if (parent == null)
				throw new ArgumentNullException("parent");

            IFolder newFolder = null;
	        Action BuildFolderUnderParent = () =>
	        {
		        // The folder is constructed first and then moved under the parent, all in one
		        // action.
		        newFolder = new Folder(folderName);
				newFolder.MoveTo(parent);
	        };

	        BuildFolderUnderParent.PerformAction();

			return newFolder;
		}

		private static ISequence CreateSequenceWithParent(string sequenceName, IParentItem parent)
		{
			// Empty and null names are both rejected, so the order of these two checks does not
			// change the outcome.
			if (sequenceName == string.Empty)
				throw new ArgumentException("sequenceName");

			if (sequenceName == null)
				throw new ArgumentNullException("sequenceName");

			if (parent == null)
				throw new ArgumentNullException("parent");

			ISequence newSequence = null;
	        Action BuildSequenceUnderParent = () =>
	        {
		        // The sequence is built without a parent and then moved under the given folder or
		        // data vault.
		        newSequence = new Sequence(sequenceName);
		        newSequence.MoveTo(parent);
	        };

	        BuildSequenceUnderParent.PerformAction();

			return newSequence;
		}

        /// <summary>
        /// Retrieves the numbers of Items from the Data Model
        /// </summary>
        /// <returns>Returns an IDictionary with all Item numbers</returns>
        public IDictionary<Type, int> GetItemCounts()
        {
            // Counts come keyed by data-model type. Several of those types can map to the same
            // interface type.
            var counts = Mivotor.Torrerix.Data.ItemCache.GetItemCounts();
            var newCounts = new Dictionary<Type, int>();
            foreach (var kvp in counts)
            {
				var mappedType = kvp.Key.GetTorrerixInterfaceType();
                // Counts for types that map to the same interface are added up. For example, 3 of
                // one type and 4 of another, both mapping to the same interface, give 7.
                if (!newCounts.TryGetValue(mappedType, out int currentCount))
					newCounts[mappedType] = kvp.Value;
                else
					newCounts[mappedType] = newCounts[mappedType] + kvp.Value;
            }
            return newCounts;
        }

        /// <summary>
        /// Flushes all dirty DataItems in the cache from memory to the DataSource
        /// </summary>
        public void Flush()
        {
            // The shared data-model cache is flushed first, and only then is the wrapper cache
            // cleaned. If the flush throws, the wrapper cache is left as it was.
            Mivotor.Torrerix.Data.ItemCache.Flush();
			ItemCache.CleanUpCache(true);
        }

        /// <summary>
        /// Creates a new <see cref="IAssociatedFile"/>.
        /// </summary>
        /// <param name="name">The <see cref="IAssociatedFile"/> name.</param>
        /// <param name="fileInfo">The <see cref="FileInfo"/> of the associated file.</param>
        /// <param name="shortcut">Indicates if a shortcut should be created at the original location of <paramref name="fileInfo"/>.</param>
        /// <returns>The new <see cref="IAssociatedFile"/>.</returns>
        public IAssociatedFile CreateAssociatedFile(string name, FileInfo fileInfo, bool shortcut)
        {
            if (fileInfo == null)
            {
                throw new ArgumentNullException("fileInfo");
            }

            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            IAssociatedFile associatedFile = null;
	        Action BuildAssociatedFile = () =>
	        {
		        // Name is set in the initializer, so it holds before the wrapper is built. The
		        // shortcut flag goes only to the data-model constructor.
		        Mivotor.Torrerix.Data.AssociatedFile af = new Mivotor.Torrerix.Data.AssociatedFile(fileInfo, shortcut)
		        {
			        Name = name
		        };
		        associatedFile = new AssociatedFile(af);
	        };

	        BuildAssociatedFile.PerformAction();
	        return associatedFile;
        }

		/// <summary>
		/// Creates a new <see cref="IAssociatedFile"/> and registers it on the given parent>.
		/// </summary>
		/// <param name="name">The <see cref="IAssociatedFile"/> name.</param>
		/// <param name="fileInfo">The <see cref="FileInfo"/> of the associated file.</param>
        /// <param name="shortcut">Indicates if a shortcut should be created at the original location of <paramref name="fileInfo"/>.</param>
		/// <param name="parent">The parent on which the new associated file will be registered.</param>
		/// <returns>The new <see cref="IAssociatedFile"/>.</returns>
		public IAssociatedFile CreateAssociatedFile(string name, FileInfo fileInfo, bool shortcut, ISequence parent)
		{
			if (parent == null)
			{
				throw new ArgumentNullException("parent");
			}

			if (fileInfo == null)
			{
				throw new ArgumentNullException("fileInfo");
			}

			if (name == null)
			{
				throw new ArgumentNullException("name");
			}

			IAssociatedFile associatedFile = null;
	        Action BuildAssociatedFileUnderParent = () =>
	        {
		        Mivotor.Torrerix.Data.AssociatedFile af = new Mivotor.Torrerix.Data.AssociatedFile(fileInfo, shortcut)
		        {
			        Name = name
		        };

		        // The wrapper is created before it is added to the parent. A failing Add leaves no
		        // reference with the caller.
		        associatedFile = new AssociatedFile(af);
		        parent.Add(associatedFile, Interfaces.Data.Collections.AddOperation.Move);
	        };

	        BuildAssociatedFileUnderParent.PerformAction();
	        return associatedFile;
        }

		/// <summary>
		/// Gets the <see cref="IDataVaultServer"/> with the given <paramref name="name"/>
		/// </summary>
		/// <param name="name">The name of the server.</param>
        /// <exception cref="ArgumentNullException"> Thrown if the argument is null.</exception>
        /// <exception cref="ArgumentException"> Thrown if the argument is null or the empty string ("").</exception>
		/// <returns>The <see cref="IDataVaultServer"/> if found or <c>null</c>.</returns>
		public IDataVaultServer GetServer(string name)
		{
			if (name == null)
			{
				throw new ArgumentNullException("name");
			}

			if (name == string.Empty)
			{
				throw new ArgumentException("name");
			}

			IDataVaultServer server = null;
	        Action ResolveServer = () =>
	        {
                // A host is looked up by name. The result is null when its SDK wrapper is not an
                // IDataVaultServer.
                Mivotor.Torrerix.Data.IDataSourceHost host = Mivotor.Torrerix.Data.ItemCache.GetHost(name);
				server = host.GetSdkWrapper() as IDataVaultServer;
	        };

	        ResolveServer.PerformAction();

	        return server;
		}

		/// <summary>
		/// Registered Data Vault Servers
		/// </summary>
		public Brimerel.Torrerix.Sdk.Interfaces.Common.Collections.IReadOnlyList<IDataVaultServer> DataVaultServers
        {
            get
			{
				Brimerel.Torrerix.Sdk.Interfaces.Common.Collections.IReadOnlyList<IDataVaultServer> serverList = null;

		        Action LoadServerList = () =>
		        {
			        // Only the first call builds the adapter over the root item's data source
			        // hosts. Later calls reuse the same instance.
			        if (m_DataVaultServerListAdapter == null)
				        m_DataVaultServerListAdapter = new ReadOnlyItemList<Mivotor.Torrerix.Data.IDataSourceHostList, Mivotor.Torrerix.Data.IDataSourceHost, IDataVaultServer>(Mivotor.Torrerix.Data.ItemCache.RootItem.DataSourceHosts);
			        serverList = m_DataVaultServerListAdapter;
		        };

		        LoadServerList.PerformAction();
		        return serverList;
	        }
        }

        /// <summary>
        /// Gets the item at the passed URL if it exists.
        /// </summary>
        /// <remarks>As different objects may either have exact the same datamodel-URL
        /// or the same public URL, this function has to return the same instance in both of below cases in order to be consistent:
        ///  1. this method returns an instance, caller modifies it and then calls <see cref="IItemFactory.TryGetItem(Uri, out IDataItem)"/> again using the original Url used at the beginning.
        ///  2. caller gets child by calling <see cref="IDataItem.Children"/>(which caches all returned children) and the modifies it, the result of <see cref="IItemFactory.TryGetItem(Uri, out IDataItem)"/> call with the same url should
        /// actually also contain the modified values.
        /// </remarks>
        /// <param name="address">The address of the item to retrieve.</param>
        /// <param name="item">The item if it exists, otherwise <c>null</c>.</param>
        /// <exception cref="ArgumentNullException"> Thrown if the argument is null.</exception>
        /// <returns><c>true</c> if addressed item found and <c>false</c> otherwise.</returns>
		public bool TryGetItem(Uri address, out IDataItem item)
		{
			if (address == null)
				throw new ArgumentNullException("address");

			IDataItem foundItem = null;

			bool result = false;
	        Action FindItem = () =>
	        {
				Mivotor.Torrerix.Data.IDataItem foundItemCm;
		        // When the address is unknown, result stays false and item ends up null.
		        if (Mivotor.Torrerix.Data.ItemCache.TryGetItem(address, out foundItemCm))
		        {
			        // The access check comes before the wrapper is obtained, so an item the user
			        // may not access is never handed out.
			        Mivotor.Torrerix.Data.AccessCheck.CheckAccess(foundItemCm);

			        foundItem = foundItemCm.GetSdkWrapper();
			        result = true;
		        }
	        };

	        FindItem.PerformAction();
			// The out value is assigned only after the lookup has finished.
			item = foundItem;
			return result;
		}

		/// <summary>
		/// Gets the item at the passed URL (converted to the Type of T) if it exists and is instance of T.
		/// </summary>
		/// <param name="address">The address of the item to retrieve.</param>
		/// <param name="item">The item if it exists and is instance of T, otherwise <c>null/Nothing</c>.</param>
		/// <returns><c>true</c> if addressed item found and is instance of T, <c>false</c> otherwise.</returns>
		public bool TryGetItem<T>(Uri address, out T item) where T : class, IDataItem
		{
			item = null;
			IDataItem genericItem;

			bool found = this.TryGetItem(address, out genericItem);

			if (found)
			{
				// An item that exists but is not a T counts as not found: the method returns false
				// and item is null.
				item = genericItem as T;
				found = item != null;
			}

			return found;
		}

        /// <summary>
        /// Creates a new <see cref="IInjection"/> without a parent.
        /// </summary>
        /// <param name="injectionName"> The name of the new <see cref="IInjection"/>.</param>
        /// <returns> The new <see cref="IInjection"/>. </returns>
        /// <exception cref="System.ArgumentNullException">
        /// When argument is <c>null</c>.
        /// </exception>
		public IInjection CreateInjection(string injectionName)
		{
			if (injectionName == null)
			{
				throw new ArgumentNullException("injectionName");
			}

            IInjection injection = null;
	        Action BuildInjection = () =>
	        {
		        // An empty name is not rejected here, only null.
		        Mivotor.Torrerix.Data.Injection newInjection = new Mivotor.Torrerix.Data.Injection(injectionName);
		        injection = new Injection(newInjection);
	        };

	        BuildInjection.PerformAction();
	        return injection;
        }

		/// <summary>
		/// Creates a new <see cref="IInjection"/> with parent.
		/// </summary>
		/// <param name="injectionName">The name of the new <see cref="IInjection"/>.</param>
		/// <param name="parent">The parent <see cref="ISequence"/>.</param>
		/// <returns>The new <see cref="IInjection"/>.</returns>
		/// <exception cref="System.ArgumentNullException">When an argument is <c>null</c>.</exception>
		public IInjection CreateInjection(string injectionName, ISequence parent)
		{
			if (parent == null)
			{
				throw new ArgumentNullException("parent");
			}

			if (injectionName == null)
			{
				throw new ArgumentNullException("injectionName");
			}

            IInjection injection = null;
	        Action BuildInjectionUnderSequence = () =>
	        {
		        // The data-model injection gets the parent's adaptee at construction. If that
		        // adaptee is not a data-model IParentItem, the cast throws InvalidCastException.
		        Mivotor.Torrerix.Data.Injection newInjection = new Mivotor.Torrerix.Data.Injection(injectionName, (Mivotor.Torrerix.Data.IParentItem)parent.GetAdaptee());
		        injection = new Injection(newInjection);
		        // After construction, the wrapper is also added to the sequence's injection list.
		        parent.Injections.Add(injection);
	        };

	        BuildInjectionUnderSequence.PerformAction();
			return injection;
		}

		/// <summary>
		/// Creates a new <see cref="IInjectionLockContext"/>.
		/// </summary>
		/// <param name="comment">The comment for the <see cref="IInjectionLockContext"/>.</param>
		/// <returns>The new <see cref="IInjectionLockContext"/>.</returns>
		public IInjectionLockContext CreateInjectionLockContext(String comment)
		{
			return new InjectionLockContext(comment);
		}

        /// <summary>
        /// Creates a new <see cref="ISequence"/> without parent.
        /// </summary>
        /// <param name="sequenceName">The name of the new <see cref="ISequence"/>.</param>
        /// <returns>The new <see cref="ISequence"/>.</returns>
        /// <exception cref="System.ArgumentNullException">When argument is <c>null</c>.</exception>
        /// <exception cref="ArgumentException"> Thrown when argument is empty string("").</exception>
		public ISequence CreateSequence(string sequenceName)
		{
			if (sequenceName == string.Empty)
			{
				throw new ArgumentException("sequenceName");
			}

			if (sequenceName == null)
			{
				throw new ArgumentNullException("sequenceName");
			}

            ISequence newSequence = null;
	        Action BuildSequence = () =>
	        {
		        newSequence = new Sequence(sequenceName);
	        };

	        BuildSequence.PerformAction();
	        return newSequence;
        }

        /// <summary>
        /// Creates a new <see cref="ISequence"/> and registers it on the given <see cref="IFolder"/>.
        /// </summary>
        /// <param name="sequenceName">The name of the new <see cref="ISequence"/>.</param>
        /// <param name="parent">The <see cref="IFolder"/> to put this <see cref="ISequence"/> to.</param>
        /// <returns>The new <see cref="ISequence"/>.</returns>
		public ISequence CreateSequence(string sequenceName, IFolder parent)
		{
			return CreateSequenceWithParent(sequenceName, parent);
		}

		/// <summary>
		/// Creates a new <see cref="ISequence"/> and registers it on the given <see cref="IDataVault"/>.
		/// </summary>
		/// <param name="sequenceName">The name of the new <see cref="ISequence"/>.</param>
		/// <param name="parent">The <see cref="IDataVault"/> to put this <see cref="ISequence"/> to.</param>
		/// <returns>The new <see cref="ISequence"/>.</returns>
		public ISequence CreateSequence(string sequenceName, IDataVault parent)
		{
			return CreateSequenceWithParent(sequenceName, parent);
		}

		/// <summary>
		/// Creates a new <see cref="IFolder"/>.
		/// </summary>
		/// <param name="folderName">The name of the new <see cref="IFolder"/>.</param>
		/// <returns>The new <see cref="IFolder"/>.</returns>
		/// <exception cref="System.ArgumentNullException">When argument is <c>null</c>.</exception>
		/// <exception cref="ArgumentException"> Thrown when argument is empty string("").</exception>
		public IFolder CreateFolder(string folderName)
		{
			if (folderName == string.Empty)
			{
				throw new ArgumentException("folderName");
			}

			if (folderName == null)
			{
				throw new ArgumentNullException("folderName");
			}

            IFolder newFolder = null;
	        Action BuildFolder = () =>
	        {
		        newFolder = new Folder(folderName);
	        };

	        BuildFolder.PerformAction();
	        return newFolder;
        }

		/// <summary>
		/// Creates a new <see cref="IFolder"/> and registers it on the given <see cref="IFolder"/>.
		/// </summary>
		/// <param name="folderName">The name of the new <see cref="IFolder"/>.</param>
		/// <param name="parent">The <see cref="IFolder"/> to put this <see cref="IFolder"/> to.</param>
		/// <returns>The new <see cref="IFolder"/>.</returns>
		public IFolder CreateFolder(string folderName, IFolder parent)
		{
			return CreateFolderWithParent(folderName, parent);
		}

		/// <summary>
		/// Creates a new <see cref="IFolder"/> and registers it on the given <see cref="IDataVault"/>.
		/// </summary>
		/// <param name="folderName">The name of the new <see cref="IFolder"/>.</param>
		/// <param name="parent">The <see cref="IDataVault"/> to put this <see cref="IFolder"/> to.</param>
		/// <returns>The new <see cref="IFolder"/>.</returns>
		public IFolder CreateFolder(string folderName, IDataVault parent)
		{
			return CreateFolderWithParent(folderName, parent);
		}

		/// <summary>
		/// Tries to create or update a sequence from a work list ('*.ssl') file into the referenced data vault or folder.
		/// </summary>
		/// <param name="worklistFile">The file with the sequence to import.</param>
		/// <param name="sequenceUrl">The Url of the imported sequence.</param>
		/// <param name="creationResult">The result of the import.</param>
		/// <exception cref="System.ArgumentNullException">When argument is <c>null</c>.</exception>
		/// <exception cref="ArgumentException"> Thrown if the <paramref name="worklistFile"/> cannot be found.</exception>
		/// <returns>True if successful, otherwise false.</returns>
		public bool TryUpdateOrCreateSequenceFromWorklist(FileInfo worklistFile, out Uri sequenceUrl, out string creationResult)
		{
			if (worklistFile == null)
			{
				throw new ArgumentNullException("worklistFile");
			}

			// Existence is checked before the privilege check and before any import work starts. A
			// missing file therefore gives ArgumentException even to a user without the privilege.
			if (!worklistFile.Exists)
			{
				throw new ArgumentException(string.Format(ImplResources.WorklistFileMissing, worklistFile.FullName));
			}

		    bool successful = false;
		    Uri internalUrl = null;
		    string internalCreationResult = null;
	        Action ImportWorklistFile = () =>
	        {
		        // The privilege check runs inside the action, so a user without the privilege gets
		        // no import and no out values.
		        UserManagementHelper.CheckPrivilege("CreateSequenceFromWorklist");

		        var import = new XmlWorklistImport();
		        // The import reports the sequence URL through the ref argument. The URL stays null
		        // unless the import sets it.
		        successful = import.TryImport(worklistFile.FullName, null, ref internalUrl);
		        // The result text is read even when the import reports failure, so the caller
		        // still gets the import messages.
		        internalCreationResult = import.ResultsString();
	        };

	        ImportWorklistFile.PerformAction();
	        // The out values are copied from locals because lambdas cannot capture out parameters.
	        sequenceUrl = internalUrl;
	        creationResult = internalCreationResult;
	        return successful;
        }

		/// <summary>
		/// Create or update a sequence from the given worklist file into the referenced data vault or folder.
		/// </summary>
		/// <param name="worklistFile">The file with the sequence to import.</param>
		/// <param name="seq">The imported sequence.</param>
		/// <param name="creationResult">The result of the import.</param>
		/// <exception cref="System.ArgumentNullException">When argument is <c>null</c>.</exception>
		/// <returns>True if successful, otherwise false.</returns>
		public bool TryUpdateOrCreateSequenceFromWorklist(FileInfo worklistFile, out ISequence seq, out string creationResult)
		{
			seq = null;
			Uri sequenceUrl;

			// The lookup happens only after a successful import. On a failed import, seq stays
			// null but creationResult is still filled in.
			bool successful = this.TryUpdateOrCreateSequenceFromWorklist(worklistFile, out sequenceUrl, out creationResult);
			if (successful)
			{
				// Success also requires that the imported URL resolves to an ISequence the user
				// can access.
				successful = this.TryGetItem(sequenceUrl, out seq);
			}

			return successful;
		}

		/// <summary>
		/// Create or update a sequence from the given stream into the referenced data vault or folder.
		/// </summary>
		/// <param name="worklistStream">The stream with the sequence to import.</param>
		/// <param name="sequenceUrl">The Url of the imported sequence.</param>
		/// <param name="creationResult">The result of the import.</param>
		/// <exception cref="System.ArgumentNullException">When argument is <c>null</c>.</exception>
		/// <returns>True if successful, otherwise false.</returns>
		public bool TryUpdateOrCreateSequenceFromWorklist(Stream worklistStream, out Uri sequenceUrl, out String creationResult)
		{
			if (worklistStream == null)
			{
				throw new ArgumentNullException("worklistStream");
			}

		    bool successful = false;
		    Uri internalUrl = null;
		    string internalCreationResult = null;
	        Action ImportWorklistStream = () =>
	        {
		        UserManagementHelper.CheckPrivilege("CreateSequenceFromWorklist");

		        var import = new XmlWorklistImport();
		        // The stream import takes an extra false argument that the file import does not
		        // pass.
		        successful = import.TryImport(worklistStream, null, ref internalUrl, false);
		        internalCreationResult = import.ResultsString();
	        };

	        ImportWorklistStream.PerformAction();
	        sequenceUrl = internalUrl;
	        creationResult = internalCreationResult;
	        return successful;
        }

		/// <summary>
		/// Create or update a sequence from the given stream into the referenced data vault or folder.
		/// </summary>
		/// <param name="worklistFile">The stream with the sequence to import.</param>
		/// <param name="seq">The imported sequence.</param>
		/// <param name="creationResult">The result of the import.</param>
		/// <exception cref="System.ArgumentNullException">When argument is <c>null</c>.</exception>
		/// <returns>True if successful, otherwise false.</returns>
		public bool TryUpdateOrCreateSequenceFromWorklist(Stream worklistFile, out ISequence seq, out string creationResult)
		{
			seq = null;
			Uri sequenceUrl;
			// Same flow as the file overload: seq is set only if both the import and the lookup
			// succeed.
			bool successful = this.TryUpdateOrCreateSequenceFromWorklist(worklistFile, out sequenceUrl, out creationResult);
			if (successful)
			{
				successful = this.TryGetItem(sequenceUrl, out seq);
			}

			return successful;
		}

        /// <summary>
        /// Create a <see cref="IEvaluationContext"/> specified by the given channelName.
        /// </summary>
        /// <param name="channelName">Name of the result channel</param>
        /// <returns>The new <see cref="IEvaluationContext"/>.</returns>
		public IEvaluationContext CreateEvaluationContext(string channelName)
		{
			return new EvaluationContext(channelName);
		}

        /// <summary>
        /// Create a <see cref="IEvaluationContext"/> specified by the given channelName and peakName.
        /// </summary>
        /// <param name="channelName">Name of the result channel.</param>
        /// <param name="peakName">Name of the peak.</param>
        /// <returns>The new <see cref="IEvaluationContext"/>.</returns>
		public IEvaluationContext CreateEvaluationContext(string channelName, string peakName)
		{
			return new EvaluationContext(channelName, peakName);
		}

        /// <summary>
        /// Create a <see cref="IEvaluationContext"/> specified by the given channelName and peakIndex.
        /// </summary>
        /// <param name="channelName">Name of the result channel.</param>
        /// <param name="peakIndex">Index of the peak.</param>
        /// <returns>The new <see cref="IEvaluationContext"/>.</returns>
		public IEvaluationContext CreateEvaluationContext(string channelName, int peakIndex)
		{
			return new EvaluationContext(channelName, peakIndex);
		}

        /// <summary>
        /// Create a <see cref="ISequenceCreationContext"/>.
        /// </summary>
        /// <returns>The new <see cref="ISequenceCreationContext"/>.</returns>
		public ISequenceCreationContext CreateWorkflowRunContext()
		{
			return new SequenceCreationContext();
		}

		/// <summary>
		/// Create a new <see cref="IInstrumentMethod"/> implicitly registers it at the referenced <see cref="IInstrument"/>.
		/// </summary>
		/// <param name="name">Name of the new instrument method.</param>
		/// <param name="instrument">The referenced instrument.</param>
		/// <param name="scriptType">The type of the instrument method script to use (legacy SmScript or Cs-Script).</param>
		/// <returns>The new <see cref="IInstrumentMethod"/>.</returns>
		/// <exception cref="ArgumentNullException">When argument is <c>null</c>.</exception>
		/// <exception cref="IncomatibleScriptTypeException">When Instrument to assign does not have matching script interface</exception>
		public IInstrumentMethod CreateInstrumentMethod(string name, IInstrument instrument, Interfaces.Data.InstrumentMethodScript.ScriptType scriptType)
		{
			if (instrument == null)
			{
				throw new ArgumentNullException("instrument");
			}

			// The privilege check comes before the connect attempt, so a user without the
			// privilege never triggers a connection.
			Brimerel.Torrerix.Sdk.UserManagement.UserManagementHelper.CheckPrivilege("CreateInstrumentMethod");

			// An instrument that is not idle-connected, or that has no root symbol yet, gets
			// connected first.
			if (instrument.Connection != Progress.IdleConnected || instrument.RootSymbol == null)
			{
				// EndConnect is called right after BeginConnect, so this call waits until the
				// connect attempt finishes.
				var result = instrument.BeginConnect(null, null);
				// Any state after connecting other than IdleConnected stops the method before a
				// method object is created.
				if (instrument.EndConnect(result) != Progress.IdleConnected)
				{
					throw new SdkException("Cannot connect instrument.");
				}
			}

            InstrumentMethod newInstrumentMethod = null;
			Action BuildInstrumentMethod = () =>
			{
				// The name is not checked here.
				newInstrumentMethod = new InstrumentMethod(name, instrument, scriptType);
			};

			BuildInstrumentMethod.PerformAction();
			return newInstrumentMethod;
        }

		/// <summary>
		/// Reads an <see cref="IInstrumentMethod"/> from an <see cref="XmlReader"/>.
		/// </summary>
		/// <param name="reader">The <see cref="XmlReader"/> to use.</param>
		/// <returns>The created <see cref="IInstrumentMethod"/>.</returns>
		public IInstrumentMethod ReadInstrumentMethodFrom(XmlReader reader)
		{
			if (reader == null)
			{
				throw new ArgumentNullException();
			}

			// The privilege check comes before any XML is read.
			Brimerel.Torrerix.Sdk.UserManagement.UserManagementHelper.CheckPrivilege("CreateInstrumentMethod");

			Mivotor.Torrerix.Data.InstrumentMethod cmMethod = null;
			try
			{
				// The whole XML is loaded into a document before deserializing. A malformed
				// document is therefore caught as an XmlException.
				XmlDocument doc = new XmlDocument();
				doc.Load(reader);
				CmDataReader cmReader = new CmDataReader(doc);
				// The method is read from the known object named "InstrumentMethod".
				cmMethod = cmReader.Source.ReadKnownObject<Mivotor.Torrerix.Data.InstrumentMethod>("InstrumentMethod");
			}
			catch (XmlException ex)
			{
                ThrowSdkException(string.Format("Reading an instrument method failed. Details: {0}", ex), ex);
			}
			catch (CmSerializationException ex)
			{
                ThrowSdkException(string.Format("Reading an instrument method failed. Details: {0}", ex), ex);
			}

            InstrumentMethod newInstrumentMethod = null;
	        Action BuildInstrumentMethodFromCm = () =>
	        {
		        newInstrumentMethod = new InstrumentMethod(cmMethod);
	        };

	        BuildInstrumentMethodFromCm.PerformAction();
	        return newInstrumentMethod;
        }

		/// <summary>
		/// Reads an <see cref="IInstrumentMethod"/> from an <see cref="Stream"/>.
		/// </summary>
		/// <param name="stream">The <see cref="Stream"/> to use.</param>
		/// <returns>The created <see cref="IInstrumentMethod"/>.</returns>
		public IInstrumentMethod ReadInstrumentMethodFrom(Stream stream)
		{
			if (stream == null)
			{
				throw new ArgumentNullException();
			}

			// The reader is disposed once reading is done, whether it succeeds or throws.
			using (var reader = XmlReader.Create(stream))
			{
				return this.ReadInstrumentMethodFrom(reader);
			}
		}

        /// <summary>
        ///  Logs and throws an <see cref="SdkException"/> built from the given message and inner exception.
        /// </summary>
        /// <param name="message">The exception message.</param>
        /// <param name="inner">The inner exception.</param>
        private static void ThrowSdkException(string message, Exception inner)
        {
            // The exception is logged with its message and inner exception, then thrown.
            var exception = new SdkException(message, inner);
            s_Logger.Error(exception);
            throw exception;
        }

        /// <summary>
        /// Creates a new <see cref="IInjectionQuery"/>
        /// </summary>
        /// <param name="name">The name of the query</param>
        /// <param name="quickSearch">Quick search convertible to query rules. It may be provided by your user.</param>
        /// <param name="computedQuery">Computing query convertible to query rules. It may be provided by your user.</param>
        /// <param name="cultureInvariant">Indicates whether variables should be parsed by <see cref="System.Globalization.CultureInfo.InvariantCulture">InvariantCulture</see> or <see cref="System.Globalization.CultureInfo.CurrentCulture">CurretCulture</see>.</param>
        /// <returns>The new <see cref="IInjectionQuery"/>.</returns>
        public IInjectionQuery CreateQuery(string name, string quickSearch, string computedQuery, bool cultureInvariant)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            if (name == string.Empty)
                throw new ArgumentException("name");
            Mivotor.Torrerix.Data.InjectionQueryDataItem cmDataItem = null;

	        Action BuildInjectionQuery = () =>
	        {
		        Mivotor.Torrerix.Common.InjectionQuery.InjectionQueryDataModel quickSearchModel = null;
		        Mivotor.Torrerix.Common.InjectionQuery.InjectionQueryDataModel computedSearchModel = null;

                // The same localization is used for both the quick search and the computed query.
                // cultureInvariant is also passed to the rule conversion.
                Mivotor.Common.ReportFormula.IParserLocalization localization = cultureInvariant
                    ? Mivotor.Common.ReportFormula.ReportFormula.InvariantParserLocalization
                    : Mivotor.Common.ReportFormula.ReportFormula.CreateCurrentThreadParserLocalization();

		        // A null or empty quick search leaves its model null.
		        if (!string.IsNullOrEmpty(quickSearch))
		        {
			        quickSearchModel =
				        new Mivotor.Common.ReportFormula.ReportFormula(localization, quickSearch).ToQueryRules(
					        Mivotor.Torrerix.Common.InjectionQuery.ReportFormulaToRulesMode.QuickSearch, cultureInvariant);
		        }

		        // A null or empty computed query leaves its model null, so a query with neither
		        // has no rules.
		        if (!string.IsNullOrEmpty(computedQuery))
		        {
			        computedSearchModel =
				        new Mivotor.Common.ReportFormula.ReportFormula(localization, computedQuery).ToQueryRules(
					        Mivotor.Torrerix.Common.InjectionQuery.ReportFormulaToRulesMode.InjectionQuery,
					        cultureInvariant);
		        }

		        // The data item is created with an empty second argument and then given both rule
		        // models at once.
		        cmDataItem = new Mivotor.Torrerix.Data.InjectionQueryDataItem(name, string.Empty);
		        cmDataItem.UpdateInjectionQuery(quickSearchModel, computedSearchModel);
	        };

	        BuildInjectionQuery.PerformAction();

	        // The wrapper is created outside PerformAction, after the data item has been built.
	        return new InjectionQuery(cmDataItem);
        }

        /// <summary>
        /// Creates a new <see cref="IInjectionQuery"/> and registers in given folder
        /// </summary>
        /// <param name="name">The name of the query.</param>
        /// <param name="folder">The folder where the query will be created.</param>
        /// <param name="quickSearch">Quick search convertible to query rules. It may be provided by your user.</param>
        /// <param name="computedQuery">Computing query convertible to query rules. It may be provided by your user.</param>
        /// <param name="cultureInvariant">Indicates whether variables should be parsed by <see cref="System.Globalization.CultureInfo.InvariantCulture">InvariantCulture</see> or <see cref="System.Globalization.CultureInfo.CurrentCulture">CurretCulture</see>.</param>
        /// <returns>The new <see cref="IInjectionQuery"/>.</returns>
        public IInjectionQuery CreateQuery(string name, IFolder folder, string quickSearch, string computedQuery, bool cultureInvariant)
        {
            // The query is first created without a parent and only then moved. Name checks and
            // formula parsing therefore happen before the move.
            IInjectionQuery query = CreateQuery(name, quickSearch, computedQuery, cultureInvariant);
            query.MoveTo(folder);
            return query;
        }

        /// <summary>
        /// Creates a new <see cref="IInjectionQuery"/> and registers in given data vault.
        /// </summary>
        /// <param name="name">The name of the query.</param>
        /// <param name="dataVault">The data vault associate with the query</param>
        /// <param name="quickSearch">Quick search convertible to query rules. It may be provided by your user.</param>
        /// <param name="computedQuery">Computing query convertible to query rules. It may be provided by your user.</param>
        /// <param name="cultureInvariant">Indicates whether variables should be parsed by <see cref="System.Globalization.CultureInfo.InvariantCulture">InvariantCulture</see> or <see cref="System.Globalization.CultureInfo.CurrentCulture">CurretCulture</see>.</param>
        /// <returns>The new <see cref="IInjectionQuery"/>.</returns>
        public IInjectionQuery CreateQuery(string name, IDataVault dataVault, string quickSearch, string computedQuery, bool cultureInvariant)
        {
            // Same as the folder overload, except that the target is a data vault.
            IInjectionQuery query = CreateQuery(name, quickSearch, computedQuery, cultureInvariant);
            query.MoveTo(dataVault);
            return query;
        }

		/// <summary>
		/// Create a new <see cref="ISequenceReadyResultItem"/>
		/// </summary>
		/// <param name="level">the people who should be informed</param>
		/// <param name="message">the log message</param>
		/// <param name="sourceUrl">the url pointing to the source of the log message</param>
		/// <returns>The new <see cref="ISequenceReadyResultItem"/>.</returns>
		public ISequenceReadyResultItem CreateSequenceReadyResultItem(SequenceReadyResultLevel level, string message, Uri sourceUrl)
		{
			return new SequenceReadyResultItem(level, message, sourceUrl);
		}
	}
}
