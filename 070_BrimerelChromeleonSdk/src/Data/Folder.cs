/*
 * Wraps a folder from the underlying data layer as an SDK folder, either around an existing
 * adaptee or around a new SubFolder created by name. A folder follows the same lock rule as a data
 * vault: while the adaptee is locked, NotifyPropertyChanging lets through only a change of Parent
 * and, for a self-locked folder, a change of IsReadOnly. Privilege ids are extended for seven
 * operations, and items of eleven kinds are added to Children through typed Add overloads.
 */
using System.Collections.Generic;
using Mivotor.Torrerix.Data;
using Brimerel.Torrerix.Sdk.Interfaces.Data;

namespace Brimerel.Torrerix.Sdk.Data
{
    internal class Folder : ParentItem<Mivotor.Torrerix.Data.IFolder>, Brimerel.Torrerix.Sdk.Interfaces.Data.IFolder
    {
        /// <summary>
        /// Wraps an adaptee that already exists in the data layer.
        /// </summary>
        public Folder(Mivotor.Torrerix.Data.IFolder adaptee)
        {
            Initialize(adaptee);
        }

        /// <summary>
        /// CreateFolder is checked before the SubFolder adaptee is constructed, so the check runs
        /// ahead of any new data-layer object.
        /// </summary>
        public Folder(string name)
        {
            CheckPrivilege("CreateFolder");
            var adaptee = new Mivotor.Torrerix.Data.SubFolder(name);
            Initialize(adaptee);
        }

        /// <summary>
        /// Example: in a locked folder, changing IsReadOnly reaches the base only when IsSelfLocked
        /// is true, and any other property except Parent throws DataException. An unlocked folder
        /// accepts every change.
        /// </summary>
        protected override void NotifyPropertyChanging(string info)
        {
            if (IsReadOnly && !CheckPropertyName(info, () => Parent))
            {
                if (!CheckPropertyName(info, () => IsReadOnly) || !IsSelfLocked)
                {
                    throw new Brimerel.Torrerix.Sdk.Interfaces.Data.DataException(Properties.ImplResources.ModifyReadOnlyDataItem);
                }
            }
            base.NotifyPropertyChanging(info);
        }

        /// <summary>
        /// Create, Copy, Move, Delete, Rename, Lock and Unlock each add one folder privilege id to
        /// the base list; other operations return the base list unchanged.
        /// </summary>
        protected override IEnumerable<string> OnGetPrivilegeIds(PrivilegedOperation operation)
        {
            var privileges = new List<string>(base.OnGetPrivilegeIds(operation));
            switch (operation)
            {
                case PrivilegedOperation.Create:
                    privileges.Add("CreateFolder");
                    break;
                case PrivilegedOperation.Copy:
                    privileges.Add("CopyFolder");                    
                    break;
                case PrivilegedOperation.Move:
                    privileges.Add("MoveFolder");
                    break;
                case PrivilegedOperation.Delete:
                    privileges.Add("DeleteFolder");
                    break;
                case PrivilegedOperation.Rename:
                    privileges.Add("RenameFolder");
                    break;
                case PrivilegedOperation.Lock:
                    privileges.Add("LockFolder");
                    break;
                case PrivilegedOperation.Unlock:
                    privileges.Add("UnlockFolder");
                    break;
            }
            return privileges;
        }

        /// <summary>
        /// Backed by the adaptee's Locked flag, which NotifyPropertyChanging reads through this
        /// getter.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return Adaptee.Locked;
            }
            set
            {
                SetPropertyValue(value, () => IsReadOnly, (newValue) => Adaptee.Locked = newValue);
            }
        }

        /// <summary>
        /// The Add overloads forward to Children.Add with the caller's operation; unlike a data
        /// vault, a folder has no overload for workflows.
        /// </summary>
        public void Add(Brimerel.Torrerix.Sdk.Interfaces.Data.ISpectraLibrary spectraLibrary, Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.AddOperation operation)
        {
            Children.Add(spectraLibrary, operation);
        }

        public void Add(Brimerel.Torrerix.Sdk.Interfaces.Data.IAuditTrail instrumentAuditTrail, Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.AddOperation operation)
        {
            Children.Add(instrumentAuditTrail, operation);
        }

        public void Add(Brimerel.Torrerix.Sdk.Interfaces.Data.IDataPresentationLayout layout, Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.AddOperation operation)
        {
            Children.Add(layout, operation);
        }

        public void Add(Brimerel.Torrerix.Sdk.Interfaces.Data.IAssociatedFile file, Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.AddOperation operation)
        {
            Children.Add(file, operation);
        }

        public void Add(Brimerel.Torrerix.Sdk.Interfaces.Data.IElectronicReport electronicReport, Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.AddOperation operation)
        {
            Children.Add(electronicReport, operation);
        }

        public void Add(Brimerel.Torrerix.Sdk.Interfaces.Data.IInjectionQuery injectionQuery, Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.AddOperation operation)
        {
            Children.Add(injectionQuery, operation);
        }

        public void Add(Brimerel.Torrerix.Sdk.Interfaces.Data.IReportTemplate reportTemplate, Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.AddOperation operation)
        {
            Children.Add(reportTemplate, operation);
        }

        public void Add(Brimerel.Torrerix.Sdk.Interfaces.Data.IInstrumentMethod instrumentMethod, Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.AddOperation operation)
        {
            Children.Add(instrumentMethod, operation);
        }

        public void Add(Brimerel.Torrerix.Sdk.Interfaces.Data.IProcessingMethod processingMethod, Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.AddOperation operation)
        {
            Children.Add(processingMethod, operation);
        }

        public void Add(Brimerel.Torrerix.Sdk.Interfaces.Data.ISequence sequence, Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.AddOperation operation)
        {
            Children.Add(sequence, operation);
        }

        public void Add(Brimerel.Torrerix.Sdk.Interfaces.Data.IFolder folder, Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.AddOperation operation)
        {
            Children.Add(folder, operation);
        }
    }
}
