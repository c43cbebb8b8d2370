/*
 * Wraps an electronic report from the underlying data layer so SDK callers can print it or export
 * it to PDF, each behind its own privilege check. Both outputs use a report definition built
 * lazily from the adaptee; ResetAdapters drops it, so it is rebuilt from current data on next use.
 * Renaming is refused while the report sits inside a sequence. Create, copy, move and delete each
 * add a report-specific privilege id.
 */
using System.Drawing.Printing;
using System.IO;
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.UserInterface.VisualComponents.BatchReporting;
using Brimerel.Torrerix.Sdk.Interfaces.Common;

namespace Brimerel.Torrerix.Sdk.Data
{    
    internal class ElectronicReport : Brimerel.Torrerix.Sdk.Data.DataItem<Mivotor.Torrerix.Data.IElectronicReport>, Brimerel.Torrerix.Sdk.Interfaces.Data.IElectronicReport        
    {
        public ElectronicReport(Mivotor.Torrerix.Data.ElectronicReport adaptee)
        {
            Initialize(adaptee);
        }

        private Mivotor.Torrerix.UserInterface.VisualComponents.ElectronicReportDefinition.IElectronicReportDefinition m_CmElectronicReportDefinition;

        /// <summary>
        /// Built once from the adaptee and reused by Print and ExportToPdf until ResetAdapters
        /// clears the field.
        /// </summary>
        private Mivotor.Torrerix.UserInterface.VisualComponents.ElectronicReportDefinition.IElectronicReportDefinition ElectronicReportDefinition
        {
            get
            {
                if (m_CmElectronicReportDefinition == null)
                {
                    m_CmElectronicReportDefinition = Mivotor.Torrerix.UserInterface.VisualComponents.ElectronicReportDefinition.Utilities.CreateElectronicReportDefinition(this.Adaptee);
                }
                return m_CmElectronicReportDefinition;
            }
        }

        protected override void ResetAdapters()
        {
            base.ResetAdapters();
            m_CmElectronicReportDefinition = null;
        }

        protected override System.Collections.Generic.IEnumerable<string> OnGetPrivilegeIds(PrivilegedOperation operation)
        {
            var privileges = new System.Collections.Generic.List<string>(base.OnGetPrivilegeIds(operation));
            switch (operation)
            {
                case PrivilegedOperation.Create:
                    privileges.Add("CreateElectronicReport");
                    break;
                case PrivilegedOperation.Copy:
                    privileges.Add("CopyElectronicReport");                    
                    break;
                case PrivilegedOperation.Move:
                    privileges.Add("MoveElectronicReport");
                    break;
                case PrivilegedOperation.Delete:
                    privileges.Add("DeleteElectronicReport");
                    break;
            }
            return privileges;
        }

        /// <summary>
        /// A Name change throws SdkException when the parent is a sequence; every other change, and
        /// a rename under any other parent, passes to the base.
        /// </summary>
        protected override void NotifyPropertyChanging(string info)
        {
            if (CheckPropertyName(info, () => Name) && Parent is Brimerel.Torrerix.Sdk.Interfaces.Data.ISequence)
            {
                throw new SdkException(Properties.ImplResources.ElectronicReportRenameFailedInsideSequence);
            }
            base.NotifyPropertyChanging(info);
        }

        public void Print(PrinterSettings printerSettings)
        {
            CheckPrivilege("PrintElectronicReport");
            new BatchPrintEngine().Print(ElectronicReportDefinition, printerSettings);
        }

        /// <summary>
        /// The privilege check runs before anything on disk is touched. An existing file at
        /// fileName is deleted first, so the export starts with no file at that path.
        /// </summary>
        public void ExportToPdf(string fileName)
        {
            CheckPrivilege("ExportElectronicReport");
            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }
            new BatchExportEngine().Export(ElectronicReportDefinition, fileName);
        }

        /// <summary>
        /// Goes through the Name property rather than writing to the adaptee.
        /// </summary>
        internal void Rename(string newName)
        {
            Name = newName;
        }
    }
}
