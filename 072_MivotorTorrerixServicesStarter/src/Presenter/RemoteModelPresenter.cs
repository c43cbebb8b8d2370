/*
 * Presenters edit the account a Windows service runs as, one for a remote model and one for a
 * local model, plus the generic bases that supply model and view. Each base's static constructor
 * stores a singleton model in a static property, so all presenters for the same view type share
 * it. Display copies the stored account into the view, and CheckForModification compares the two
 * to set the view's modified flag. Save builds an account setting from the view, clears the view's
 * passwords and hands the setting to the model. The local classes mirror the remote ones but call
 * the model's local-account methods.
 */
using Mivotor.Torrerix.Common.Scheduler.Exceptions;
using Mivotor.Torrerix.Common.Scheduler.Helpers;
using Mivotor.Torrerix.Common.Scheduler.Model;
using Mivotor.Torrerix.Common.Services;
using Mivotor.Torrerix.ServicesStarter.Views;
using System;

namespace Mivotor.Torrerix.ServicesStarter.Presenter
{
    public class RemoteWindowsServiceAccount : ClientRemoteModelPresenter<IServiceAccountView>, IServiceAccountController
    {
        public RemoteWindowsServiceAccount(IServiceAccountView view)
            : base(view)
        {
        }

        #region IServicePresenter Members

        public void Display()
        {
            if (View == null)
                return;

            var serviceAccount = Model.GetServiceAccount();
            View.ServiceAccountType = serviceAccount.AccountType;
            // Domain and user name are copied only for non-LocalSystem accounts; for LocalSystem
            // the view keeps whatever it already showed.
            if (serviceAccount.AccountType != ServiceAccountType.LocalSystem)
            {
                View.Domain = serviceAccount.Domain;
                View.UserName = serviceAccount.Name;
            }
            // The account message and the model's error are joined by a newline, so with both
            // empty the view still receives a bare newline.
            View.ErrorMessage = serviceAccount.Message + Environment.NewLine + Model.ErrorMessage;
            View.ServiceOperationText = Model.ServiceIsRunning ? SchedulerEditorResources.StopService : SchedulerEditorResources.StartService;
        }


        public bool Save()
        {
            // Stays null when the view's type is neither LocalSystem nor NonSystemUser, and that
            // null is what reaches the model.
            IServiceAccountSetting serviceAccountSetting = null;
            switch (View.ServiceAccountType)
            {
                case ServiceAccountType.LocalSystem:
                    // Translating the well-known LocalSystem SID yields the name as the machine
                    // reports it (for example NT AUTHORITY\SYSTEM on an English system) rather
                    // than a hard-coded string.
                    var account = new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.LocalSystemSid, null).Translate(typeof(System.Security.Principal.NTAccount));
                    serviceAccountSetting = new ServiceAccountSetting
                    {
                        AccountType = ServiceAccountType.LocalSystem,
                        Domain = string.Empty,
                        Name = account.ToString(),
                        Message = string.Empty,
                        Password = null
                    };
                    break;
                case ServiceAccountType.NonSystemUser:
                    // The password is taken from the view as a SecureString, and domain and name
                    // come straight from the view fields.
                    serviceAccountSetting = new ServiceAccountSetting
                    {
                        AccountType = View.ServiceAccountType,
                        Domain = View.Domain,
                        Name = View.UserName,
                        Message = string.Empty,
                        Password = View.SecurePassword
                    };
                    break;
            }
            // Passwords are cleared before the model call, so they are cleared even if the change
            // fails or throws.
            View.ClearPasswords();
            return Model.ChangeServiceAccount(serviceAccountSetting);
        }

        public void CheckForModification()
        {
            var serviceAccount = Model.GetServiceAccount();
            // Modified when the account type differs, or when both are NonSystemUser and domain or
            // name differ; for example, stored DOM\a against view DOM\b gives true, while an
            // edited password alone gives false.
            View.IsModified = ( serviceAccount.AccountType != View.ServiceAccountType || ( serviceAccount.AccountType == ServiceAccountType.NonSystemUser && (serviceAccount.Domain != View.Domain || serviceAccount.Name != View.UserName) ) );
            // Resets the model's error text, which Display otherwise appends to the view's error
            // message.
            Model.ResetErrorMessage();
        }


        public void EnableForAdminsOnly(ServiceAccountType serviceAccountType)
        {
            // The view decides what to enable from the chosen account type and whether the model
            // reports administrator rights.
            View.EnableForAdminsOnly(serviceAccountType, Model.IsVistaAdmin());
        }
        #endregion
    }

    public class LocalWindowsServiceAccount : ClientLocalModelPresenter<IServiceAccountView>, IServiceAccountController
    {
        public LocalWindowsServiceAccount(IServiceAccountView view)
            : base(view)
        {
        }

        #region IServicePresenter Members

        public void Display()
        {
            if (View == null)
                return;

            // Reads the local service's account instead of the remote one; the rest mirrors the
            // remote Display.
            var serviceAccount = Model.GetLocalServiceAccount();
            View.ServiceAccountType = serviceAccount.AccountType;
            if (serviceAccount.AccountType != ServiceAccountType.LocalSystem)
            {
                View.Domain = serviceAccount.Domain;
                View.UserName = serviceAccount.Name;
            }
            View.ErrorMessage = serviceAccount.Message + Environment.NewLine + Model.ErrorMessage;
            View.ServiceOperationText = Model.ServiceIsRunning ? SchedulerEditorResources.StopService : SchedulerEditorResources.StartService;
        }


        public bool Save()
        {
            IServiceAccountSetting serviceAccountSetting = null;
            switch (View.ServiceAccountType)
            {
                case ServiceAccountType.LocalSystem:
                    var account = new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.LocalSystemSid, null).Translate(typeof(System.Security.Principal.NTAccount));
                    serviceAccountSetting = new ServiceAccountSetting
                    {
                        AccountType = ServiceAccountType.LocalSystem,
                        Domain = string.Empty,
                        Name = account.ToString(),
                        Message = string.Empty,
                        Password = null
                    };
                    break;
                case ServiceAccountType.NonSystemUser:
                    serviceAccountSetting = new ServiceAccountSetting
                    {
                        AccountType = View.ServiceAccountType,
                        Domain = View.Domain,
                        Name = View.UserName,
                        Message = string.Empty,
                        Password = View.SecurePassword
                    };
                    break;
            }
            View.ClearPasswords();
            // Same setting as the remote Save, but handed to the local change method.
            return Model.ChangeLocalServiceAccount(serviceAccountSetting);
        }

        public void CheckForModification()
        {
            var serviceAccount = Model.GetLocalServiceAccount();
            View.IsModified = (serviceAccount.AccountType != View.ServiceAccountType || (serviceAccount.AccountType == ServiceAccountType.NonSystemUser && (serviceAccount.Domain != View.Domain || serviceAccount.Name != View.UserName)));
            Model.ResetErrorMessage();
        }


        public void EnableForAdminsOnly(ServiceAccountType serviceAccountType)
        {
            View.EnableForAdminsOnly(serviceAccountType, Model.IsVistaAdmin());
        }
        #endregion
    }

    /// <summary>
    /// Base for local presenters: holds the per-instance view and a static model that all
    /// presenters for the same view type share.
    /// </summary>
    public class ClientLocalModelPresenter<T> where T : IView
    {
        static ClientLocalModelPresenter()
        {
            // Runs once per closed generic type, for example once for IServiceAccountView and once
            // for IWindowsServiceControllerView, each filling its own static Model from the
            // singleton provider.
            Model = ClientSingletonProvider<LocalServiceStarter>.Instance;
        }

        public ClientLocalModelPresenter(T view)
        {
            View = view;
        }

        protected static ISchedulerServiceStarter Model { get; private set; }

        protected T View { get; private set; }

        /// <summary>
        /// Ensure server version is supported
        /// </summary>
        protected void SchedulerServerVersionCheck()
        {
            // The server's version string is parsed with Version, so a null or non-numeric string
            // throws here before any comparison.
            var serverVersion = new Version(Model.ServerInfo.SchedulerVersion);
            var expectedClientVersion = new Version("7.1.0.787");
            if (serverVersion < expectedClientVersion)
                throw new SchedulerVersionMismatchException(string.Format("This client needs a Scheduler Service version greater than {0}", expectedClientVersion));
        }
    }

    public class ClientRemoteModelPresenter<T> where T : IView
    {
        static ClientRemoteModelPresenter()
        {
            // Remote counterpart: the static Model comes from the singleton for the remote starter
            // instead of the local one.
            Model = ClientSingletonProvider<DomainServiceStarter>.Instance;
        }

        public ClientRemoteModelPresenter(T view)
        {
            View = view;
        }

        protected static ISchedulerServiceStarter Model { get; private set; }

        protected T View { get; private set; }

        /// <summary>
        /// Ensure server version is supported
        /// </summary>
        protected void SchedulerServerVersionCheck()
        {
            var serverVersion = new Version(Model.ServerInfo.SchedulerVersion);
            var expectedClientVersion = new Version("7.1.0.787");
            if (serverVersion < expectedClientVersion)
                throw new SchedulerVersionMismatchException(string.Format("This client needs a Scheduler Service version greater than {0}", expectedClientVersion));
        }
    }
}
