/*
 * View contracts the presenters write into, one for the run-as account editor and one for the
 * start/stop control. Many properties are set-only, so presenters push text and flags without
 * reading them back.
 */
using Mivotor.Torrerix.Common.Services;
using System.Security;

namespace Mivotor.Torrerix.ServicesStarter.Views
{
    public interface IServiceAccountView : IView
    {
        ServiceAccountType ServiceAccountType { get; set; }

        bool IsModified { get; set; }

        string Domain { get; set; }

        string UserName { get; set; }
        string ErrorMessage { set; }

        string ServiceOperationText { set; }

        #region Utility Methods
        /// <summary>
        /// Read by Save only for NonSystemUser accounts; Save calls ClearPasswords right after
        /// building the setting.
        /// </summary>
        SecureString SecurePassword { get; }

        void ClearPasswords();

        void EnableForAdminsOnly(ServiceAccountType serviceAccountType, bool isAdmin);
        #endregion
    }

    public interface IWindowsServiceControllerView : IView
    {
        string ServiceOperationText { set; }

        bool IsRunning { set; }

        bool ServiceOperationEnabled { set; }

        string ServiceControllerStateText { set; }

        bool ServiceControllerIsInProgress { set; }
    }
}
