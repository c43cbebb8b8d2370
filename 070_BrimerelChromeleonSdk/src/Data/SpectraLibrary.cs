/*
 * Wraps a host spectra library, exposing its title and its spectra as SDK objects. The spectra
 * list is a ChildCollectionObserver held only by a weak reference. The Spectra getter and
 * HookUpChildCollectionObserver both rebuild it when it is absent or collected, then hook its list
 * notifications. ResetAdapters unhooks the list and drops it. Adding or deleting a spectrum
 * through that list triggers a privilege check. Library-level operations add one privilege id to
 * those the base class supplies.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Transactions;

using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Common.Collections;
using Brimerel.Torrerix.Sdk.Data.Collections;
using Brimerel.Torrerix.Sdk.Interfaces;
using Brimerel.Torrerix.Sdk.Interfaces.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Interfaces.Data.Collections;
using Brimerel.Torrerix.Sdk.Properties;
using Brimerel.Torrerix.Sdk.Utilities;

namespace Brimerel.Torrerix.Sdk.Data
{
    /// <summary>Represents a spectral library.</summary>
    internal class SpectraLibrary: ParentItem<Mivotor.Torrerix.Data.ISpectraLibrary>, ISpectraLibrary
    {
        #region Private members
        /// <summary>
        /// Once no caller holds the spectra list, the observer can be collected; the next access
        /// then builds and hooks a fresh one.
        /// </summary>
        Brimerel.Torrerix.Sdk.Common.WeakReference<ChildCollectionObserver<Mivotor.Torrerix.Data.ILibrarySpectraList, Mivotor.Torrerix.Data.ILibrarySpectrum, ILibrarySpectrum>> m_Spectra;
        #endregion

        public SpectraLibrary(Mivotor.Torrerix.Data.ISpectraLibrary adaptee)
        {
            Initialize(adaptee);
        }

        #region ISpectraLibrary interface implementation

        /// <summary>Gets or sets the title of this spectra library.</summary>
        public string Title
        {
            get { return Adaptee.Title; }
            // The write goes through SetPropertyValue with the Title property and a delegate that
            // assigns to the adaptee.
            set { this.SetPropertyValue<string>(value, () => Title, (newValue) => { Adaptee.Title = newValue; }); }
        }

        /// <summary>Gets a collection of spectra contained in this library.</summary>
        public IList<ILibrarySpectrum> Spectra
        {
            get
            {
                // Spectra require Children to be a ChildCollection; any other collection type
                // makes the getter throw an SdkException.
                var childCollection = Children as ChildCollection;
                if (childCollection == null)
                    throw new SdkException(ImplResources.InternalError);

                // A new observer is needed when none exists yet or the weakly held one has been
                // collected.
                if (m_Spectra == null || (!m_Spectra.IsAlive))
                {
                    m_Spectra = new Brimerel.Torrerix.Sdk.Common.WeakReference<ChildCollectionObserver<Mivotor.Torrerix.Data.ILibrarySpectraList, Mivotor.Torrerix.Data.ILibrarySpectrum, ILibrarySpectrum>>(
                        new ChildCollectionObserver<Mivotor.Torrerix.Data.ILibrarySpectraList, Mivotor.Torrerix.Data.ILibrarySpectrum, ILibrarySpectrum>(Adaptee.Spectra, Adaptee, childCollection));

                    // Hooks the new list's notifications, passing the Spectra property expression.
                    this.HookChildListNotification(m_Spectra.Target, () => Spectra);
                }

                return m_Spectra.Target;
            }
        }
        #endregion ISpectraLibrary interface implementation

        #region   Overrides  
        protected override void HookUpChildCollectionObserver (ChildCollection childCollection)
        {
            base.HookUpChildCollectionObserver(childCollection);
            // Same condition as the getter, so whichever runs first creates the observer and the
            // other reuses it while it is alive.
            if (m_Spectra == null || (!m_Spectra.IsAlive))
            {
                m_Spectra = new Brimerel.Torrerix.Sdk.Common.WeakReference<ChildCollectionObserver<Mivotor.Torrerix.Data.ILibrarySpectraList, Mivotor.Torrerix.Data.ILibrarySpectrum, ILibrarySpectrum>>(
                    new ChildCollectionObserver<Mivotor.Torrerix.Data.ILibrarySpectraList, Mivotor.Torrerix.Data.ILibrarySpectrum, ILibrarySpectrum>(Adaptee.Spectra, Adaptee, childCollection));

                this.HookChildListNotification(m_Spectra.Target, () => Spectra);
            }
        }

        protected override void OnChildListChanging(object sender, ListChangingEventArgs e)
        {
            // A reference comparison, so only events raised by this library's spectra list are
            // checked. Reading Spectra here can create the list if it is missing.
            if (sender == Spectra)
            {
                // Adds check AddSpectrum, deletions check DeleteSpectrum, and any other change
                // type passes through without a check.
                if (e.ListChangingType == ListChangingType.ItemAdding)
                    CheckPrivilege("AddSpectrum");
                else if (e.ListChangingType == ListChangingType.ItemDeleting)
                    CheckPrivilege("DeleteSpectrum");
            }

            base.OnChildListChanging(sender, e);
        }

        protected override void ResetAdapters()
        {
            base.ResetAdapters();

            // Unhooks only a live target; a collected list has nothing to unhook. Clearing
            // m_Spectra afterwards forces the next access to rebuild.
            if (m_Spectra != null && m_Spectra.Target != null)
            {
                this.UnHookChildListNotification(m_Spectra.Target, () => Spectra);
            }

            m_Spectra = null;
        }

        protected override IEnumerable<string> OnGetPrivilegeIds(PrivilegedOperation operation)
        {
            // Copies the base ids so one library-specific id can be appended. For Rename the
            // result is the base ids plus RenameSpectralLibrary. An operation with no case gets
            // the base ids only.
            var ids = new List<string>(base.OnGetPrivilegeIds(operation));

            switch (operation)
            {
                case PrivilegedOperation.Create:
                    ids.Add("CreateSpectralLibrary");
                    break;

                case PrivilegedOperation.Copy:
                    ids.Add("CopySpectralLibrary");
                    break;

                case PrivilegedOperation.Move:
                    ids.Add("MoveSpectralLibrary");
                    break;

                case PrivilegedOperation.Delete:
                    ids.Add("DeleteSpectralLibrary");
                    break;

                case PrivilegedOperation.Rename:
                    ids.Add("RenameSpectralLibrary");
                    break;

                case PrivilegedOperation.Modify:
                    ids.Add("ModifySpectralLibrary");
                    break;
            }
            return ids;
        }
        #endregion
    }
}
