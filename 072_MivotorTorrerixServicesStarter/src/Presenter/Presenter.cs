/*
 * Two presenters drive a start/stop view for a Windows service, one through a remote model and one
 * through a local model. Each subscribes in its constructor to the model's start, stop and status
 * events and re-raises them as its own events. Start and stop arrive as StartSignal or StopSignal
 * arguments, so one handler can tell them apart. Load asks the model to load controller and server
 * information, and Display copies the model's controller state and running flag into the view. The
 * local variant returns early from every member when its model is null.
 */
using Mivotor.Torrerix.Common.Scheduler.Model;
using Mivotor.Torrerix.ServicesStarter.Views;
using System;

namespace Mivotor.Torrerix.ServicesStarter.Presenter
{
    public interface IWindowsServiceController
    {
        event EventHandler OnSignalReceived;

        event EventHandler OnServiceStatusChanged;

        void Load();

        void Display();

        void Restart();

        void Start();

        void Stop();
    }


    /// <summary>
    /// Model is a static property of the generic base, so every presenter for this view type works
    /// against the same model instance.
    /// </summary>
    public class RemoteWindowsServiceController : ClientRemoteModelPresenter<IWindowsServiceControllerView>, IWindowsServiceController
    {
        #region Constructors

        public RemoteWindowsServiceController(IWindowsServiceControllerView view)
            : base(view)
        {
            // Each constructed presenter adds its own handlers to that shared model; the
            // forwarding methods below turn model events into this presenter's events.
            Model.StopSignalReceived += OnModelStopSignalReceived;
            Model.StartSignalReceived += OnModelStartSignalReceived;
            Model.ServiceStatusChanged += OnModelServiceStatusChanged;
        }

        #endregion

        #region IWindowsServiceController interface

        /// <summary>
        /// Raised with a StartSignal or StopSignal argument; subscribers distinguish start from
        /// stop by the argument's type.
        /// </summary>
        public event EventHandler OnSignalReceived;

        /// <summary>
        /// Raised with EventArgs.Empty whenever the model reports a service status change.
        /// </summary>
        public event EventHandler OnServiceStatusChanged;

        #endregion

        public void Load()
        {
            Model.LoadWindowsServiceControllerInfo();
            Model.LoadServerInfo();
        }

        public void Display()
        {
            // Without a view there is nothing to update, so the model is not queried at all.
            if (View == null)
                return;

            var serviceControllerState = Model.GetServiceControllerState();
            // While the controller state reports work in progress, the start/stop control is
            // disabled and the in-progress flag is set.
            View.ServiceOperationEnabled = !serviceControllerState.IsInProgress;
            // When access to the service controller is denied, a fixed resource text replaces the
            // state's own message.
            View.ServiceControllerStateText = serviceControllerState.ServiceControllerAccessDenied
                                                  ? SchedulerEditorResources.Scheduler_Service_Is_Uncontrollably
                                                  : serviceControllerState.Message;
            View.ServiceControllerIsInProgress = serviceControllerState.IsInProgress;
            // A single toggle: a running service offers the Stop text, a stopped one offers Start.
            View.ServiceOperationText = Model.ServiceIsRunning ? SchedulerEditorResources.StopService : SchedulerEditorResources.StartService;
            View.IsRunning = Model.ServiceIsRunning;
        }

        public void Restart()
        {
            Model.RestartService();
        }

        public void Start()
        {
            Model.StartService();
        }

        public void Stop()
        {
            Model.StopService();
        }

        /// <summary>
        /// Translates the model's plain start event into a StartSignal so subscribers can tell it
        /// from a stop.
        /// </summary>
        void OnModelStartSignalReceived(object sender, EventArgs e)
        {
            InvokeOnSignalReceived(new StartSignal());
        }

        void OnModelStopSignalReceived(object sender, EventArgs e)
        {
            InvokeOnSignalReceived(new StopSignal());
        }

        private void OnModelServiceStatusChanged(object sender, EventArgs e)
        {
            InvokeOnServiceStatusChanged(EventArgs.Empty);
        }

        private void InvokeOnSignalReceived(EventArgs e)
        {
            // Copying the delegate to a local before the null check keeps a handler removed on
            // another thread from nulling the field between check and call.
            EventHandler handler = OnSignalReceived;
            handler?.Invoke(this, e);
        }

        private void InvokeOnServiceStatusChanged(EventArgs e)
        {
            EventHandler handler = OnServiceStatusChanged;
            handler?.Invoke(this, e);
        }
    }

    /// <summary>
    /// Same flow as the remote presenter, but it calls the model's local-service methods and checks
    /// for a null model first.
    /// </summary>
    public class LocalWindowsServiceController : ClientLocalModelPresenter<IWindowsServiceControllerView>, IWindowsServiceController
    {
        #region Constructors

        public LocalWindowsServiceController(IWindowsServiceControllerView view)
            : base(view)
        {
            // If the shared model is null, no handlers are attached, and Load, Display, Start,
            // Stop and Restart all return without doing anything.
            if (Model == null)
                return;

            Model.StopSignalReceived += OnModelStopSignalReceived;
            Model.StartSignalReceived += OnModelStartSignalReceived;
            Model.ServiceStatusChanged += OnModelServiceStatusChanged;
        }

        #endregion

        #region IWindowsServiceController interface

        public event EventHandler OnSignalReceived;

        public event EventHandler OnServiceStatusChanged;

        #endregion

        public void Load()
        {
            if (Model == null)
                return;

            // Loads local controller information instead of the remote variant, then the same
            // server information.
            Model.LoadLocalWindowsServiceControllerInfo();
            Model.LoadServerInfo();
        }

        public void Display()
        {
            if (View == null)
                return;

            if (Model == null)
                return;

            var serviceControllerState = Model.GetServiceControllerState();
            View.ServiceOperationEnabled = !serviceControllerState.IsInProgress;
            View.ServiceControllerStateText = serviceControllerState.ServiceControllerAccessDenied
                                                  ? SchedulerEditorResources.Scheduler_Service_Is_Uncontrollably
                                                  : serviceControllerState.Message;
            View.ServiceControllerIsInProgress = serviceControllerState.IsInProgress;
            View.ServiceOperationText = Model.ServiceIsRunning ? SchedulerEditorResources.StopService : SchedulerEditorResources.StartService;
            View.IsRunning = Model.ServiceIsRunning;
        }

        public void Restart()
        {
            if (Model == null)
                return;

            Model.RestartLocalService();
        }

        public void Start()
        {
            if (Model == null)
                return;

            Model.StartLocalService();
        }

        public void Stop()
        {
            if (Model == null)
                return;

            Model.StopLocalService();
        }

        void OnModelStartSignalReceived(object sender, EventArgs e)
        {
            InvokeOnSignalReceived(new StartSignal());
        }

        void OnModelStopSignalReceived(object sender, EventArgs e)
        {
            InvokeOnSignalReceived(new StopSignal());
        }

        private void OnModelServiceStatusChanged(object sender, EventArgs e)
        {
            InvokeOnServiceStatusChanged(EventArgs.Empty);
        }

        private void InvokeOnSignalReceived(EventArgs e)
        {
            EventHandler handler = OnSignalReceived;
            handler?.Invoke(this, e);
        }

        private void InvokeOnServiceStatusChanged(EventArgs e)
        {
            EventHandler handler = OnServiceStatusChanged;
            handler?.Invoke(this, e);
        }
    }

    /// <summary>
    /// Empty marker types; only their runtime type carries meaning to OnSignalReceived subscribers.
    /// </summary>
    class StartSignal : EventArgs
    {
    }

    class StopSignal : EventArgs
    {
    }
}
