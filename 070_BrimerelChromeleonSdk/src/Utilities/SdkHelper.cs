/*
 * Shared SDK helpers: a process-wide cache flag that starts as true, a license lookup made through
 * the service locator with the current logon data, and a check for whether the caller runs on a
 * Windows Forms UI thread.
 */
using System.Threading;
using System.Windows.Forms;
using Mivotor.Torrerix.Common;
using Mivotor.Torrerix.Common.UserManagement.Logon;
using Brimerel.Torrerix.Common.LicenseManagement;

namespace Brimerel.Torrerix.Sdk.Utilities
{
  internal static class SdkHelper
  {
    private static bool s_IsSdkCache = true;

    public static bool IsSdkCache
    {
      get { return s_IsSdkCache; }
      set { s_IsSdkCache = value; }
    }

    public static ILicenseInfo CurrentLicenseInfo
    {
      get
      {
        // The license is not cached. Each read asks the license client again, using the current
        // logon identity and requested feature set.
        var clientData = ServiceLocator.GetService<ILicenseClient>().GetLicense(LogonData.LicenseUserIdentification,
          new FeatureSet(LogonData.RequestedLicenses));

        return clientData;
      }
    }

    internal static bool IsWinFormsGuiThread()
    {
      // This is true only when the current thread carries the Windows Forms synchronization
      // context. Thread-pool threads normally carry none.
      return SynchronizationContext.Current is WindowsFormsSynchronizationContext;
    }
  }
}
