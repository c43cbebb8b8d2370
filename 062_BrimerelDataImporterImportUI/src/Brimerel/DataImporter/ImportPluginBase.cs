/*
 * Provides the default IImportPlugin behavior that concrete import plugins extend. Import resolves
 * or creates the destination parent and either delegates to MultipleImport or calls the
 * single-item Import override. It then names, parents and annotates the returned item according to
 * which data interfaces it implements. The host later calls SetComment and PostImport for each
 * result URI. The task and the temporary log-file path kept in fields link Import to PostImport,
 * so the same instance must handle both for one task. Capability properties default to the
 * simplest single-file, transaction-wrapped behavior.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Mivotor.Torrerix.Common;
using Mivotor.Torrerix.Common.DataTypes;
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.Data.Common;
using Brimerel.DataImport.Utilities;
using Brimerel.DataImporter.ImportUI;

namespace Brimerel.DataImporter
{
    public abstract class ImportPluginBase : IImportPlugin
    {
        /// <summary>
        /// Set by Import; later steps of the same import read it.
        /// </summary>
        protected ImportTask m_ImportTask;
        /// <summary>
        /// Path of the temporary log file attached to a sequence; it stays null when no messages
        /// were logged, and PostImport deletes the file it names.
        /// </summary>
        protected string m_ImportLogFileName;

        public List<ImportPluginResult> Import(ImportTask task)
        {
            // Clears messages left from an earlier import before this one starts.
            ImportHelper.ClearMessageLog();

            m_ImportTask = task;
            IParentItem parent = ImportHelper.GetOrCreateParent(m_ImportTask.Destination);

            if (parent == null)
            {
                throw new NullReferenceException(Brimerel.DataImport.Utilities.Properties.Resources.ImportPluginBase_InvalidSequenceDestinationError);
            }

            List<ImportPluginResult> results = null;

            // SupportsMultiDataItemImport selects which override runs; the one not selected may
            // keep throwing NotSupportedException. Multi-item results skip all the naming and
            // parenting below.
            if (SupportsMultiDataItemImport)
            {
                results = MultipleImport(parent);
            }
            else
            {
                bool requiresLock;
                IDataItem item = Import(m_ImportTask.Sources, parent, out requiresLock);

                // checks for ISequence
                ISequence sequence = item as ISequence;
                if (sequence != null)
                {
                    // When the host wraps Import in a transaction, the sequence edits join that
                    // ambient scope. Otherwise the plugin opens its own scope with IsServer set
                    // and resets the flag in finally.
                    if (RequiresTransactionWrapper)
                    {
                        // The name is checked against the target parent before the sequence is
                        // attached, so the chosen name is unique there.
                        CheckName(sequence, m_ImportTask.Name, Brimerel.DataImport.Utilities.Properties.Resources.ImportPluginBase_DefaultSequenceName,
                            ItemTypeId.Sequence, parent);
                        AttachImportLogFile(sequence);

                        if (sequence.Parent == null)
                        {
                            sequence.Parent = parent;
                        }
                    }
                    else
                    {
                        ItemCache.IsServer = true;
                        try
                        {
                            using (CacheTransactionScope scope = new CacheTransactionScope())
                            {
                                CheckName(sequence, m_ImportTask.Name, Brimerel.DataImport.Utilities.Properties.Resources.ImportPluginBase_DefaultSequenceName,
                                    ItemTypeId.Sequence, parent);

                                if (sequence.Parent == null)
                                {
                                    sequence.Parent = parent;
                                }

                                AttachImportLogFile(sequence);

                                scope.Complete();
                            }
                        }
                        finally
                        {
                            ItemCache.IsServer = false;
                        }
                    }
                }

                // checks for IProcedure
                IProcedure procedure = item as IProcedure;
                // Procedures are placed under the parent's DataSource, not the parent itself, and
                // need a WorkflowImportTask for their name, type and tags.
                if (procedure != null)
                {
                    WorkflowImportTask workflow = m_ImportTask as WorkflowImportTask;
                    if (workflow != null)
                    {

                        CheckName(procedure, m_ImportTask.Name, Brimerel.DataImport.Utilities.Properties.Resources.ImportPluginBase_DefaultProcedureName,
                                ItemTypeId.Procedure, (IParentItem)parent.DataSource);


                        if (procedure.Parent == null)
                        {
                            procedure.Parent = (IParentItem)parent.DataSource;
                        }


                        if (!string.IsNullOrEmpty(workflow.EWorkFlowType))
                        {
                            FormatInfo fmtInfo = new FormatInfo(false);
                            procedure.Type.Parse(workflow.EWorkFlowType, fmtInfo);
                        }

                        if (!string.IsNullOrEmpty(workflow.EWorkFlowTags))
                        {

                            // Split keeps spaces and empty entries, so "a, b" adds the tags "a"
                            // and " b".
                            foreach (string tag in workflow.EWorkFlowTags.Split(new char[] { ',' }))
                            {
                                procedure.AddTag(tag);
                            }
                        }
                    }
                    else
                    {
                        // A non-workflow task only raises an error event with an empty message;
                        // the procedure is still returned as a result.
                        ImportHelper.RaiseImportEvent(this, ImportEventArgs.GeneralError(""));
                    }
                }

                // check for ISpectraLibrary
                ISpectraLibrary spectralLibrary = item as ISpectraLibrary;
                if (spectralLibrary != null)
                {
                    // Same naming steps as CheckName, written inline; libraries, like processing
                    // methods below, fall back to the default sequence name resource.
                    string defaultName = m_ImportTask.Name ?? Brimerel.DataImport.Utilities.Properties.Resources.ImportPluginBase_DefaultSequenceName;
                    string sanitisedName = DataItemArgumentTester.SanitiseItemName(defaultName, ItemTypeId.SpectraLibrary,
                        Brimerel.DataImport.Utilities.Properties.Resources.ImportPluginBase_NameSeparator);
                    string validName = ImportHelper.GetValidName(ItemTypeId.SpectraLibrary, parent, sanitisedName);

                    if (defaultName != validName)
                    {
                        ImportHelper.RaiseImportEvent(this, ImportEventArgs.AutoRename(defaultName, validName));
                    }

                    spectralLibrary.Name = validName;

                    if (spectralLibrary.Parent == null)
                    {
                        spectralLibrary.Parent = parent;
                    }
                }

                // checks for IProcessingMethod
                IProcessingMethod processingMethod = item as IProcessingMethod;
                if (processingMethod != null)
                {
                    string defaultName = m_ImportTask.Name ?? Brimerel.DataImport.Utilities.Properties.Resources.ImportPluginBase_DefaultSequenceName;
                    string sanitisedName = DataItemArgumentTester.SanitiseItemName(defaultName, ItemTypeId.ProcessingMethod,
                        Brimerel.DataImport.Utilities.Properties.Resources.ImportPluginBase_NameSeparator);
                    string validName = ImportHelper.GetValidName(ItemTypeId.ProcessingMethod, parent, sanitisedName);

                    if (defaultName != validName)
                    {
                        ImportHelper.RaiseImportEvent(this, ImportEventArgs.AutoRename(defaultName, validName));
                    }

                    processingMethod.Name = validName;

                    if (processingMethod.Parent == null)
                    {
                        processingMethod.Parent = parent;
                    }
                }

                // results aggregation
                if (item != null)
                {
                    results = new List<ImportPluginResult> { new ImportPluginResult(item.Url, requiresLock) };
                }
            }

            return results;
        }

        /// <summary>
        /// Writes the collected import messages to a new temp file and attaches it to the sequence
        /// as an associated file. It does nothing when there are no messages, and any exception is
        /// swallowed so logging never fails the import.
        /// </summary>
        private void AttachImportLogFile(ISequence sequence)
        {
            try
            {
                List<string> messages = ImportHelper.GetMessageLog();
                if (messages != null && messages.Count > 0)
                {
                    m_ImportLogFileName = Path.GetTempFileName();
                    File.WriteAllLines(m_ImportLogFileName, messages);

                    IAssociatedFile file = new AssociatedFile(m_ImportLogFileName, false, string.Empty);
                    file.Name = Brimerel.DataImport.Utilities.Properties.Resources.ImportLogFileName;
                    file.Comment = Brimerel.DataImport.Utilities.Properties.Resources.ImportLogFileDescription;
                    sequence.AssociatedFiles.Add(file);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sets dataItem.Name to a sanitised name that is valid in parent, starting from
        /// preferredName or defaultName when that is null. It raises an AutoRename event whenever
        /// the final name differs from the starting one.
        /// </summary>
        protected void CheckName(IDataItem dataItem, string preferredName, string defaultName, ItemTypeId typeId, IParentItem parent)
        {
            string givenName = preferredName ?? defaultName;
            string sanitisedName = DataItemArgumentTester.SanitiseItemName(givenName, typeId,
                Brimerel.DataImport.Utilities.Properties.Resources.ImportPluginBase_NameSeparator);
            string validName = ImportHelper.GetValidName(typeId, parent, sanitisedName);

            if (givenName != validName)
            {
                ImportHelper.RaiseImportEvent(this, ImportEventArgs.AutoRename(givenName, validName));
            }

            dataItem.Name = validName;
        }

        /// <summary>
        /// Looks up the result in the ambient ItemCache and writes the comment to the sequence or
        /// library Title or to the procedure Description. Other item types are left unchanged.
        /// </summary>
        public virtual void SetComment(Uri result, string comment)
        {
            IDataItem item = ItemCache.GetItem(result);

            ISequence sequence = item as ISequence;
            if (sequence != null)
            {
                sequence.Title = comment;
            }

            IProcedure procedure = item as IProcedure;
            if (procedure != null)
            {
                procedure.Description = comment;
            }

            ISpectraLibrary library = item as ISpectraLibrary;
            if (library != null)
            {
                library.Title = comment;
            }
        }

        public virtual void PostImport(Uri uri)
        {
            try
            {
                ImportHelper.ClearMessageLog();

                // File.Exists is false for a null path, so nothing is deleted when no log was
                // attached; any error here is ignored.
                if (File.Exists(m_ImportLogFileName))
                {
                    File.Delete(m_ImportLogFileName);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The default offers each file as its own import unit through ImportHelper.
        /// </summary>
        public virtual IEnumerable<KeyValuePair<string, IEnumerable<FileInfo>>> PreImport(IEnumerable<FileInfo> allFiles)
        {
            return ImportHelper.GetAsIndividualFiles(allFiles);
        }

        /// <summary>
        /// Plugins that do not support multi-item import must override this and return the created
        /// item, which may be unparented, plus whether it needs locking afterwards.
        /// </summary>
        protected virtual IDataItem Import(IEnumerable<string> sources, IParentItem parent, out bool requiresLock)
        {
            throw new NotSupportedException();
        }

        protected virtual List<ImportPluginResult> MultipleImport(IParentItem parent)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// MaxValue is the default when a plugin cannot read a date from the file.
        /// </summary>
        public virtual DateTime GetDateTime(FileInfo file)
        {
            return DateTime.MaxValue;
        }

        public virtual void GetAdditionalInfo(FileInfo file, out string sampleName, out string samplePosition, out string sampleType)
        {
            sampleName = null;
            samplePosition = null;
            sampleType = null;
        }

        public virtual bool SupportsGrouping
        {
            get
            {
                return false;
            }
        }

        public virtual bool SupportsMultiDataItemImport
        {
            get
            {
                return false;
            }
        }

        public virtual bool SupportsMultiFileImport
        {
            get
            {
                return false;
            }
        }

        public virtual bool SupportsPluginSpecificFolderHandling
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// True makes the host run Import and the comment updates inside one transaction scope.
        /// False makes it pass the comment through TransactionComment and lets the plugin manage
        /// its own scopes.
        /// </summary>
        public virtual bool RequiresTransactionWrapper
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Set by the host before Import only for plugins that do not need the transaction wrapper.
        /// </summary>
        public string TransactionComment { get; set; }

        public virtual List<ImportTask> PluginSpecificFolderHandling(IList<FolderNodeInfo> folderNodeInfos,
                                                                           IImportPluginInfo plugin)
        {
            throw new NotSupportedException();
        }

        public virtual ImportTask CreateImportTask(IImportPluginInfo plugin, Uri destination)
        {
            return new DefaultImportTask(plugin, destination);
        }

        public virtual ImportTask CreateImportTask(IImportPluginInfo plugin, Uri destination, IEnumerable<string> source, string name = null)
        {
            return new DefaultImportTask(plugin, destination, source, name);
        }

        public virtual ImportTask CreateImportTask(IImportPluginInfo plugin, Uri destination, string source, string name = null)
        {
            return new DefaultImportTask(plugin, destination, source, name);
        }

        public virtual IImportControl GetCustomControl(ImportTask task)
        {
            return null;
        }

        /// <summary>
        /// Lists DefaultImportTask, the task type that every CreateImportTask overload here
        /// returns; overrides that create other task types need to add them.
        /// </summary>
        public virtual IEnumerable<Type> GetKnownTypes()
        {
            return new List<Type>() { typeof(DefaultImportTask) };
        }
    }
}
