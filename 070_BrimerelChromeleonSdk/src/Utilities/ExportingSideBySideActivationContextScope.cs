/*
 * Activates a side-by-side COM activation context for the lifetime of each instance, so code
 * inside a using block can resolve the Exporting assemblies. One shared context is built lazily
 * from a manifest file in the bin directory, but only when the application manifest does not
 * already reference all five required GUIDs; otherwise it stays null and instances activate
 * nothing. The constructor activates the shared context and keeps the per-instance handle, and
 * Dispose deactivates that handle against the same shared context. After any initialization
 * failure, every later construction throws.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Mivotor.Common.Utilities;
using log4net;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Properties;

namespace Brimerel.Torrerix.Sdk.Utilities
{
    /// <summary>IDisposable used by the SDK callers to activate/use the required SxS assemblies. Any SDK call which requires SxS assemblies imported from Exporting.dll should be encapsulated within a using() clause.</summary>
    [SuppressMessage( "Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification="The CLR disposes of all of our caller objects that are annotated with [CmSdkScope]. When those are disposed we need to dispose our activation scope..." )]
    internal sealed class ExportingSideBySideActivationContextScope : IDisposable
    {
        #region Activation/deactivation...
        private const string DynamicActivationContextManifestName = "ExportingSideBySideActivationContext.manifest";
        /// <summary>
        /// Shared by all instances; stays null when the application manifest already covers the
        /// Exporting assemblies.
        /// </summary>
        private static ComActivationContext s_ActivationContext;
        /// <summary>
        /// Set after the first successful attempt, even when s_ActivationContext is left null, so
        /// the manifest check runs only once.
        /// </summary>
        private static volatile bool s_IsActivationContextInitialized;
        /// <summary>
        /// Latches any initialization failure so later calls throw instead of retrying.
        /// </summary>
        private static volatile bool s_IsError;
        /// <summary>
        /// Per-instance handle; null when nothing was activated or after Dispose, which makes a
        /// second Dispose do nothing.
        /// </summary>
        private ComActivationContext.Activation m_Activation;

        /// <summary>Create a new instance to hold activation state.</summary>
        public ExportingSideBySideActivationContextScope()
        {
            ComActivationContext activationContext = GetActivationContext();

            // A null context means the application manifest already suffices, so nothing is
            // activated and Dispose has nothing to undo.
            if ( activationContext != null )
            {
                m_Activation = activationContext.Activate();

                s_Logger.Info( "Activated exporting SxS context" );
            }
        }

        private static readonly ILog s_Logger = LogManager.GetLogger( typeof( ExportingSideBySideActivationContextScope ) );

        /// <summary>Return the activation context to use or null to indicate that the default application manifest should be used.</summary>
        [SuppressMessage( "Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Any outcome other than successful creation of the activation context should be handled identically." )]
        private static ComActivationContext GetActivationContext()
        {
            // A previous failure is not retried; callers get a plain InvalidOperationException
            // rather than the original error.
            if ( s_IsError )
                throw new InvalidOperationException();

            try
            {
                if ( !s_IsActivationContextInitialized )
                {
                    if ( !IsExportingReferencedInApplicationManifest() )
                        s_ActivationContext = new ComActivationContext( GetDynamicActivationContextManifestPath() );
                    // Reached only after the context constructor returns, so an exception leaves
                    // the flag false and goes to the catch below.
                    s_IsActivationContextInitialized = true;
                }

                return s_ActivationContext;
            }
            catch
            {
                // Failures from the manifest check, the bin path lookup or the context constructor
                // are all recorded here, then rethrown unchanged.
                s_IsError = true;
                throw;
            }
        }

        /// <summary>Determine whether our APPX references all of the individual Exporting SxS assemblies.</summary>
        /// <remarks>Defaults to false if we're pre-V6.8.</remarks>
        private static bool IsExportingReferencedInApplicationManifest()
        {
            Guid exportingEngineControlGuid = new Guid( "{B96F4D00-7A8E-4B55-AE22-1DAD515991D3}" );
            Guid exportingRdauGuid = new Guid( "{F65C5FB7-0AF3-4BF9-94A7-9F49F44DA881}" );
            Guid exportingRdHandlerGuid = new Guid( "{A46FB9D6-AD61-4886-9A24-A848BB35261B}" );
            Guid exportingRdImporterGuid = new Guid( "{8F1450A5-F7AD-4117-B7AE-8739D41CFFD5}" );
            Guid exportingComInteropGuid = new Guid( "{C017E811-6671-11D6-8ADC-00104B7530E1}" );

            // All five must be present; if any one is missing, for example four of five, the
            // method returns false and a dynamic context is created.
            if ( ComActivationContext.IsReferencedInApplicationManifest( exportingEngineControlGuid ) &&
                    ComActivationContext.IsReferencedInApplicationManifest( exportingRdauGuid ) &&
                    ComActivationContext.IsReferencedInApplicationManifest( exportingRdHandlerGuid ) &&
                    ComActivationContext.IsReferencedInApplicationManifest( exportingRdImporterGuid ) &&
                    ComActivationContext.IsReferencedInApplicationManifest( exportingComInteropGuid ) )
            {
                return true;
            }

            return false;
        }

        /// <summary>Compute the full path of our dynamic activation context manifest.</summary>
        private static string GetDynamicActivationContextManifestPath()
        {
            string torrerixBinPath = CmSdkScope.GetTorrerixBinPath();
            // A null or empty bin path throws, which GetActivationContext records as a permanent
            // error.
            if ( String.IsNullOrEmpty( torrerixBinPath ) )
                throw new InvalidOperationException( ImplResources.InvalidBinPath );

            return Path.Combine( torrerixBinPath, DynamicActivationContextManifestName );
        }

        #endregion Activation/deactivation...

        #region IDisposable Members...

        /// <summary>Called by the activation API to deactivate then release any activation.</summary>
        public void Dispose()
        {
            if ( m_Activation != null )
            {
                // Initialization already succeeded when m_Activation is set, so this returns the
                // cached shared context rather than building a new one.
                GetActivationContext().Deactivate( m_Activation );
                m_Activation = null;

                s_Logger.Info( "Deactivated exporting SxS context" );
            }
        }

        #endregion IDisposable Members...
    }
}
