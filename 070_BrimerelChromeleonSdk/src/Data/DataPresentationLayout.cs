using System.Collections.Generic;

namespace Brimerel.Torrerix.Sdk.Data
{
    /// <summary>
    /// Implementation of the <see cref="Interfaces.Data.IDataPresentationLayout"/> interface.
    /// </summary>
    internal class DataPresentationLayout : DataItem<Mivotor.Torrerix.Data.IDataPresentationLayout>, Interfaces.Data.IDataPresentationLayout
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DataPresentationLayout"/> class.
        /// </summary>
        /// <param name="adaptee">The <see cref="Mivotor.Torrerix.Data.IDataPresentationLayout"/> to forward calls to.</param>
        public DataPresentationLayout(Mivotor.Torrerix.Data.IDataPresentationLayout adaptee)
        {
            Initialize(adaptee);
        }

        #endregion Constructors

        #region Protected Members

        #region IInternalDataItem Overrides

        /// <summary>
        /// Gets the privilege identifiers to be checked before <paramref name="operation"/> is allowed to proceed.
        /// </summary>
        /// <param name="operation">The <see cref="PrivilegedOperation"/> that should be checked.</param>
        /// <returns>The privilege identifiers to check for.</returns>
        protected override IEnumerable<string> OnGetPrivilegeIds(PrivilegedOperation operation)
        {
            // The base identifiers are copied first so that the layout-specific privilege is
            // checked in addition to the base identifiers, never instead of them.
            var ids = new List<string>(base.OnGetPrivilegeIds(operation));
            // Any operation not listed below returns only the base identifiers, with no
            // view-settings privilege added.
            switch (operation)
            {
                case PrivilegedOperation.Create:
                    ids.Add("CreateViewSettings");
                    break;
                case PrivilegedOperation.Copy:
                    ids.Add("CopyViewSettings");
                    break;
                case PrivilegedOperation.Move:
                    ids.Add("MoveViewSettings");
                    break;
                case PrivilegedOperation.Delete:
                    ids.Add("DeleteViewSettings");
                    break;
                case PrivilegedOperation.Rename:
                    ids.Add("RenameViewSettings");
                    break;
                case PrivilegedOperation.Modify:
                    ids.Add("ModifyViewSettings");
                    break;
            }
            return ids;
        }

        #endregion IInternalDataItem Overrides

        #endregion Protected Members
    }
}
