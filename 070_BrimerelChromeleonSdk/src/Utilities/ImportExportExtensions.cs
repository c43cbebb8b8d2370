using System;
using Mivotor.BackupRestore.Engine;
using Brimerel.Torrerix.Sdk.Interfaces.Data;

namespace Brimerel.Torrerix.Sdk.Utilities
{
    /// <summary>Extension methods to expedite import/export code.</summary>
    internal static class ImportExportExtensions
    {
        /// <summary>Get a container version for a CmbxContainerFormat</summary>
        public static Version GetContainerVersion( this CmbxContainerFormat containerFormat )
        {
            switch ( containerFormat )
            {
            case CmbxContainerFormat.Cmbx1:
                return new Version( "1.0" );
            case CmbxContainerFormat.Cmbx2:
                return new Version( "2.0" );
            // Any format other than Cmbx2, including values added to the enum later, maps to 1.0,
            // the same as Cmbx1.
            default:
                return new Version( "1.0" );
            }
        }

        /// <summary>Safely cast a BackupOptions instance to an CmbxExportOptions instance.</summary>
        internal static CmbxExportOptions GetSdkWrapper( this BackupOptions backupOptions )
        {
            // There is no explicit cast. This compiles only because an implicit conversion from
            // BackupOptions to CmbxExportOptions exists.
            return backupOptions;
        }

        /// <summary>Safely cast a CmbxExportOptions instance to a BackupOptions instance.</summary>
        internal static BackupOptions GetAdaptee( this CmbxExportOptions exportOptions )
        {
            // This relies on the implicit conversion in the opposite direction.
            return exportOptions;
        }
    }
}
