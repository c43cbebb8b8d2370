/*
 * Dialog that edits the Windows account the data vault service runs under, and the load-balancing
 * switch. On load it reads the current settings through the management client and remembers them
 * as a baseline. For a custom account, both password boxes get a placeholder made of the mask
 * character, because no stored password is read back. When the dialog closes with OK, it validates
 * a changed account and asks whether to restart. It then authorizes the action and sends the
 * settings. On Yes, it restarts the service and its related services. A failure keeps the dialog
 * open unless a restart had begun.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Security;
using System.ServiceProcess;
using System.Windows.Forms;

using Mivotor.Torrerix.Help;
using Mivotor.Common.Controls;
using Mivotor.Common.Utilities;

using System.Diagnostics.CodeAnalysis;

using log4net;
using Mivotor.Torrerix.Common.UserManagement.Core;
using Mivotor.Torrerix.Common.Services;
using Mivotor.Torrerix.Data.Configuration;
using Mivotor.Torrerix.Data.DataVaultManagementClient;
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.Data.Common;
using Mivotor.Torrerix.UserInterface.ServiceBindingComponents;
using Mivotor.Common.Properties;
using Mivotor.Torrerix.DataVaultSetup.Properties;
using Mivotor.Torrerix.UserManager.UserInterface.PrivilegedAction;
using Mivotor.Torrerix.Common;

namespace Mivotor.Torrerix.DataVaultSetup
{
  internal class ServiceSettingsForm : Syncfusion.Windows.Forms.Office2007Form
  {
    private static readonly ILog sm_Log = LogManager.GetLogger(LogNames.ShortName(typeof(ServiceSettingsForm)));
    /// <summary>
    /// Length of the password placeholder. Typed text equal to the placeholder counts as unchanged.
    /// </summary>
    private const int InitialPasswordCharCount = 15;
    /// <summary>
    /// Resolved from the service locator, so the locator's registrations must be in place before
    /// this form is constructed.
    /// </summary>
    private readonly IDataVaultServiceManagementClient m_ManagementClient;

    /// <summary>
    /// Baseline read by AreAccountSettingsChanged; set in Initialise.
    /// </summary>
    private DataVaultServerSettings m_InitialServerSettings;
    private bool m_InitialLoadBalancingEnabled;

    /// <summary>
    /// Created on the first help request.
    /// </summary>
    private HelpManager m_HelpManager;

    public ServiceSettingsForm()
    {
      InitializeComponent();
      m_ManagementClient = ServiceLocator.GetService<IDataVaultServiceManagementClient>();
      Icon = Resources.DataVaultSetupIcon;
    }

    private string CreateInitialDummyPassword()
    {
      return new string(m_TextBoxPassword.PasswordChar, InitialPasswordCharCount);
    }

    /// <summary>
    /// Setting Cancel suppresses the standard help-button mode, so the click only opens the topic.
    /// </summary>
    private void OnHelpClicked(object sender, System.ComponentModel.CancelEventArgs eventArgs)
    {
      CallHelp();
      eventArgs.Cancel = true;
    }

    private void OnHelpRequested(object sender, HelpEventArgs eventArgs)
    {
      CallHelp();
    }

    private void CallHelp()
    {
      if (m_HelpManager == null)
      {
        m_HelpManager = new HelpManager();
      }
      m_HelpManager.DisplayTopicId(this, HelpTopicId.ChromeleonDataVaultConfiguration);
    }

    protected override void OnLoad(System.EventArgs eventArgs)
    {
      Cursor wait = Cursor.Current;
      Cursor.Current = Cursors.WaitCursor;
      // The previous cursor is restored in finally, even if loading the settings throws.
      base.OnLoad(eventArgs);
      try
      {
        Initialise();
      }
      finally
      {
        Cursor.Current = wait;
      }
    }

    /// <summary>
    /// Switching between local system and a user account counts as a change. Staying on local
    /// system never does, whatever the text boxes hold. For a user account, any edited domain or
    /// user name, or a password box that no longer holds the placeholder, is a change.
    /// </summary>
    private bool AreAccountSettingsChanged()
    {
      bool wasSystemAccount = m_InitialServerSettings.AccountType == ServiceAccountType.LocalSystem;
      if (IsLocalSystemSelected != wasSystemAccount)
      {
        return true;
      }
      if (IsLocalSystemSelected)
      {
        return false;
      }
      return
        m_TextBoxDomain.Text != m_InitialServerSettings.DomainName ||
        m_TextBoxUser.Text != m_InitialServerSettings.UserName ||
        m_TextBoxPassword.Text != CreateInitialDummyPassword() ||
        m_TextBoxPassword2.Text != CreateInitialDummyPassword();
    }

    bool IsLocalSystemSelected
    {
      get { return m_RadioButtonLocalSystem.Checked; }
    }


    private void OnRadioButtonLocalSystem(object sender, EventArgs eventArgs)
    {
      UpdateAccountControlsEnabledState();
    }

    private void OnRadioButtonUserAccount(object sender, EventArgs eventArgs)
    {
      UpdateAccountControlsEnabledState();
    }

    /// <summary>
    /// While both boxes still hold the placeholder, a new domain clears them. This forces a real
    /// password for the new account; otherwise the placeholder text itself would be sent as the
    /// password.
    /// </summary>
    private void OnDomainTextChanged(object sender, EventArgs eventArgs)
    {
      if (m_TextBoxPassword.Text == CreateInitialDummyPassword() &&
          m_TextBoxPassword2.Text == CreateInitialDummyPassword())
      {
        m_TextBoxPassword.Text = String.Empty;
        m_TextBoxPassword2.Text = String.Empty;
      }
    }

    /// <summary>
    /// The Validating handlers only set or clear error marks. They never cancel the focus change.
    /// </summary>
    private void OnDomainValidating(object sender, System.ComponentModel.CancelEventArgs eventArgs)
    {
      ValidateDomain();
    }

    /// <summary>
    /// Same rule as for the domain box: a new user name needs a newly typed password.
    /// </summary>
    private void OnUserTextChanged(object sender, EventArgs eventArgs)
    {
      if (m_TextBoxPassword.Text == CreateInitialDummyPassword() &&
          m_TextBoxPassword2.Text == CreateInitialDummyPassword())
      {
        m_TextBoxPassword.Text = String.Empty;
        m_TextBoxPassword2.Text = String.Empty;
      }

    }

    private void OnUserValidating(object sender, System.ComponentModel.CancelEventArgs eventArgs)
    {
      ValidateUser();
    }

    private void OnPasswordValidating(object sender, System.ComponentModel.CancelEventArgs eventArgs)
    {
      ValidatePassword();
    }

    private void OnPassword2Validating(object sender, System.ComponentModel.CancelEventArgs eventArgs)
    {
      ValidatePassword2();
    }

    [SuppressMessage("Microsoft.Design",
                     "CA1031:DoNotCatchGeneralExceptionTypes",
                     Justification = "It is not known which exceptions might be thrown by the active directory browser dialog.")]
    private void OnBrowseServiceAccount(object sender, System.EventArgs eventArgs)
    {
      try
      {
        // Setting domain and user fires their TextChanged handlers. Both password boxes are then
        // cleared anyway, and focus moves to the first one.
        using (ActiveDirectoryBrowserDialog browser = new ActiveDirectoryBrowserDialog())
        {
          if (browser.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
          {
            var account = browser.SelectedUserAccount;
            if (account != null)
            {
              m_TextBoxDomain.Text = account.Domain ?? String.Empty;
              m_TextBoxUser.Text = account.Name ?? String.Empty;
              m_TextBoxPassword.Text = String.Empty;
              m_TextBoxPassword2.Text = String.Empty;
              m_TextBoxPassword.Focus();
            }
          }
        }
      }
      catch (Exception ex)
      {
        ErrorMessageBox.Show(this, ex);
      }
    }

    protected override void OnFormClosing(FormClosingEventArgs eventArgs)
    {
      // Tells the catch blocks whether a restart was reached. The settings were already sent by
      // then, so the dialog closes despite the error.
      bool needsRestart = false;
      base.OnFormClosing(eventArgs);

      // Cancel and the close box skip saving entirely.
      if (DialogResult != System.Windows.Forms.DialogResult.OK)
      {
        return;
      }

      try
      {
        bool accountSettingsChanged = AreAccountSettingsChanged();

        // Input is validated only when the account changed; a load-balancing change alone is saved
        // unchecked.
        if (accountSettingsChanged)
        {
          eventArgs.Cancel = !ValidateInput();
        }

        if (!eventArgs.Cancel)
        {
          DialogResult restartAnswer = DialogResult.No;
          if (accountSettingsChanged)
          {
            // Yes saves and restarts, No saves without restarting, and Cancel keeps the dialog
            // open.
            restartAnswer = MessageBox.Show(
              Resources.MessageRestartService,
              Application.ProductName,
              MessageBoxButtons.YesNoCancel,
              MessageBoxIcon.Question);
            eventArgs.Cancel = (restartAnswer == System.Windows.Forms.DialogResult.Cancel);
          }
          if (!eventArgs.Cancel)
          {
            DataVaultServerSettings serverSettings = CreateServerSettingsFromControls();
            SecureString password = CreatePassword();

            var authResult = Utilities.AuthorizeAndComment(PrivilegedActions.DataVault.ServiceSettings, null);
            // Refused authorization keeps the dialog open; this method shows no message for it.
            if (!authResult.IsAuthorized)
            {
              eventArgs.Cancel = true;
              return;
            }

            using (new WaitCursor())
            {
              // Settings are sent before any restart, so a failing restart leaves them saved.
              m_ManagementClient.UpdateServiceSettings(authResult.Comment, serverSettings, password, accountSettingsChanged);
            }
            if ((accountSettingsChanged) && (restartAnswer == System.Windows.Forms.DialogResult.Yes))
            {
              needsRestart = true;
              using (new WaitCursor())
              {
                RestartServices();
              }
            }
          }
        }
      }
      catch (ApplicationException ex)
      {
        // All nested messages are joined for display, and focus returns to the domain box.
        string errorMessage = ex.GetAllMessages();
        m_TextBoxDomain.Focus();
        ErrorMessageBox.Show(this, errorMessage);
        eventArgs.Cancel = !needsRestart;
      }
      catch (Exception ex)
      {
        ErrorMessageBox.Show(this, ex);
        eventArgs.Cancel = !needsRestart;
      }
    }

    private void Initialise()
    {
      // Load-balancing support is read from the cached localhost host, not from the management
      // client.
      IDataSourceHost host = ItemCache.GetHost(@"localhost");
      m_InitialServerSettings = m_ManagementClient.GetServiceSettings();
      if (m_InitialServerSettings.AccountType == ServiceAccountType.LocalSystem)
      {
        m_RadioButtonLocalSystem.Checked = true;
      }
      else
      {
        m_RadioButtonUserAccount.Checked = true;
        m_TextBoxDomain.Text = m_InitialServerSettings.DomainName;
        m_TextBoxUser.Text = m_InitialServerSettings.UserName;
        m_TextBoxPassword.Text = CreateInitialDummyPassword();
        m_TextBoxPassword2.Text = CreateInitialDummyPassword();
      }
      // Needed because setting Checked in code does not raise Click, the event the radio handlers
      // are wired to.
      UpdateAccountControlsEnabledState();

      m_CheckBoxLoadBalancing.Enabled = host.SupportsServiceSettings;
      // A host without service-settings support shows load balancing as off and disabled.
      m_InitialLoadBalancingEnabled = host.SupportsServiceSettings && host.Settings.LoadBalancingEnabled;
      m_CheckBoxLoadBalancing.Checked = m_InitialLoadBalancingEnabled;

    }

    private void UpdateAccountControlsEnabledState()
    {
      bool enableAccount = m_RadioButtonUserAccount.Checked;
      m_LabelDomain.Enabled = enableAccount;
      m_LabelUser.Enabled = enableAccount;
      m_LabelPassword.Enabled = enableAccount;
      m_LabelPassword2.Enabled = enableAccount;
      m_TextBoxDomain.Enabled = enableAccount;
      m_TextBoxUser.Enabled = enableAccount;
      m_TextBoxPassword.Enabled = enableAccount;
      m_TextBoxPassword2.Enabled = enableAccount;
      m_ButtonBrowse.Enabled = enableAccount;
    }

    /// <summary>
    /// For local system, domain and user name are left unset.
    /// </summary>
    private DataVaultServerSettings CreateServerSettingsFromControls()
    {
      var retval = new DataVaultServerSettings();
      retval.LoadBalancingEnabled = m_CheckBoxLoadBalancing.Checked;
      if (m_RadioButtonLocalSystem.Checked)
      {
        retval.AccountType = ServiceAccountType.LocalSystem;
      }
      else
      {
        retval.AccountType = ServiceAccountType.CustomUser;
        retval.DomainName = m_TextBoxDomain.Text;
        retval.UserName = m_TextBoxUser.Text;
      }
      return retval;
    }

    /// <summary>
    /// Copies the first password box character by character and makes the result read-only. An
    /// empty box yields an empty SecureString.
    /// </summary>
    private SecureString CreatePassword()
    {
      var retval = new SecureString();
      string password = m_TextBoxPassword.Text;
      for (int i = 0; i < password.Length; i++)
      {
        var ch = password[i];
        retval.AppendChar(ch);
      }
      retval.MakeReadOnly();
      return retval;
    }

    /// <summary>
    /// Refuses to restart while an instrument is running; the exception reaches OnFormClosing's
    /// general catch. It then notes whether the instrument service was running and records the data
    /// vault's running dependents. It stops and starts the data vault, starts the scheduler, and
    /// restarts the recorded dependents. Last, it starts the instrument service again if it had
    /// been running.
    /// </summary>
    private static void RestartServices()
    {
      using (var instrumentServerService = new InstrumentServerServiceBinding())
      {
        // One service snapshot is shared by every binding, so all of them see the same state.
        ServiceController[] allServices = ServiceController.GetServices();

        instrumentServerService.InitService(allServices);

        if (instrumentServerService.IsInstrumentRunning)
        {
          string message = Resources.ErrorNoServiceRestartDuringActiveInstrument;
          throw new InvalidOperationException(message);
        }

        Utilities.WaitUntilStatusIsNotPending(instrumentServerService);

        bool isInServerModeAndIsRunning = instrumentServerService.IsServiceRunning;
        ICollection<ServiceBindingBase> dependentRunningServices = null;
        using (var schedulerService = new SchedulerServiceBinding())
        {
          schedulerService.InitService(allServices);
          using (var dataVaultBinding = new DataVaultServiceBinding())
          {
            dataVaultBinding.InitService(allServices);
            // Captured before Stop, so the code still knows which dependents to bring back
            // afterwards.
            dependentRunningServices = GetRunningDependentServices(dataVaultBinding.Controller.DependentServices);
            dataVaultBinding.Stop();
            Utilities.WaitUntilStatusIsNotPending(instrumentServerService);
            dataVaultBinding.Start();
          }
          schedulerService.Update(false);
          schedulerService.Start();
        }

        StartDependentServices(dependentRunningServices);

        if (isInServerModeAndIsRunning)
        {
          instrumentServerService.Update(false);
          // Waits at most one second for the instrument service to start.
          instrumentServerService.TryStart(TimeSpan.FromSeconds(1));
        }
      }
    }

    /// <summary>
    /// Maps dependent controllers to bindings by service name and keeps only those that are
    /// running. A failure for one service is logged and skipped. A null or empty array gives an
    /// empty list.
    /// </summary>
    private static ICollection<ServiceBindingBase> GetRunningDependentServices(ServiceController[] dependentServices)
    {
      var retval = new List<ServiceBindingBase>();
      if (dependentServices != null && dependentServices.Any())
      {
        foreach (var entry in
          ChromeleonWindowsServices.GetBindingsByNames(dependentServices.Select(s => s.ServiceName).ToArray()))
        {
          try
          {
            entry.Value.InitService(dependentServices);
            if (entry.Value.IsServiceRunning)
            {
              retval.Add(entry.Value);
            }
          }
          catch (Exception ex)
          {
            sm_Log.Warn(@"Error getting dependent service [$" + entry.Key + @"] state", ex);
          }
        }

      }

      return retval;
    }

    /// <summary>
    /// Each binding is disposed after its start attempt. A failure is logged and the loop moves on
    /// to the next service.
    /// </summary>
    static void StartDependentServices(ICollection<ServiceBindingBase> services)
    {
      if (services != null && services.Any())
      {
        var timeOut = TimeSpan.FromSeconds(1);
        foreach (var serviceToRestart in services)
        {
          try
          {
            using (serviceToRestart)
            {
              serviceToRestart.Update(true);
              serviceToRestart.TryStart(timeOut);
            }
          }
          catch (Exception ex)
          {
            sm_Log.Warn(@"Error starting dependent service [$" + serviceToRestart.ServiceDisplayName + @"] state", ex);
          }
        }
      }
    }

    /// <summary>
    /// The validators return an error text, or an empty string, and set the matching error mark.
    /// </summary>
    private string ValidateDomain()
    {
      string retval = String.Empty;
      if (String.IsNullOrEmpty(m_TextBoxDomain.Text))
      {
        retval = Resources.ErrorEmptyDomain;
      }
      m_ErrorProvider.SetError(m_TextBoxDomain, retval);
      return retval;
    }

    private string ValidateUser()
    {
      string retval = String.Empty;
      if (String.IsNullOrEmpty(m_TextBoxUser.Text))
      {
        retval = Resources.ErrorEmptyUser;
      }
      m_ErrorProvider.SetError(m_TextBoxUser, retval);
      return retval;
    }

    private string ValidatePassword()
    {
      string retval = String.Empty;
      m_ErrorProvider.SetError(m_TextBoxPassword, retval);
      m_ErrorProvider.SetError(m_TextBoxPassword2, String.Empty);
      return retval;
    }

    private string ValidatePassword2()
    {
      string retval = String.Empty;
      // Compares the raw text of both boxes, so two placeholders also count as equal.
      if (m_TextBoxPassword.Text != m_TextBoxPassword2.Text)
      {
        retval = Resources.ErrorDifferentPasswords;
      }
      m_ErrorProvider.SetError(m_TextBoxPassword2, retval);
      return retval;
    }

    /// <summary>
    /// For a user account, checks domain, user, password and confirmation in that order. It stops
    /// at the first failure, focuses that box and shows the message. Local system skips every check
    /// and returns true.
    /// </summary>
    private bool ValidateInput()
    {
      string errorMessage = null;

      if (m_RadioButtonUserAccount.Checked)
      {
        errorMessage = ValidateDomain();
        if (!String.IsNullOrEmpty(errorMessage))
        {
          m_TextBoxDomain.Focus();
        }
        else
        {
          errorMessage = ValidateUser();
          if (!String.IsNullOrEmpty(errorMessage))
          {
            m_TextBoxUser.Focus();
          }
          else
          {
            errorMessage = ValidatePassword();
            if (!String.IsNullOrEmpty(errorMessage))
            {
              m_TextBoxPassword.Focus();
            }
            else
            {
              errorMessage = ValidatePassword2();
              if (!String.IsNullOrEmpty(errorMessage))
              {
                m_TextBoxPassword2.Focus();
              }
            }
          }
        }
      }

      if (!String.IsNullOrEmpty(errorMessage))
      {
        ErrorMessageBox.Show(this, errorMessage);
      }
      return String.IsNullOrEmpty(errorMessage);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout. Local system starts checked. The OK and Cancel buttons set the DialogResult
    /// that OnFormClosing tests, and they double as the Enter and Esc buttons.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServiceSettingsForm));
      this.m_TextBoxPassword2 = new System.Windows.Forms.TextBox();
      this.m_LabelPassword2 = new System.Windows.Forms.Label();
      this.m_TextBoxPassword = new System.Windows.Forms.TextBox();
      this.m_LabelPassword = new System.Windows.Forms.Label();
      this.m_TextBoxUser = new System.Windows.Forms.TextBox();
      this.m_LabelUser = new System.Windows.Forms.Label();
      this.m_TextBoxDomain = new System.Windows.Forms.TextBox();
      this.m_LabelDomain = new System.Windows.Forms.Label();
      this.m_RadioButtonUserAccount = new System.Windows.Forms.RadioButton();
      this.m_RadioButtonLocalSystem = new System.Windows.Forms.RadioButton();
      this.m_LabelServiceAccount = new System.Windows.Forms.Label();
      this.m_ButtonBrowse = new System.Windows.Forms.Button();
      this.m_ButtonOk = new System.Windows.Forms.Button();
      this.m_ButtonCancel = new System.Windows.Forms.Button();
      this.m_CheckBoxLoadBalancing = new System.Windows.Forms.CheckBox();
      this.m_ErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
      ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
      this.SuspendLayout();
      resources.ApplyResources(this.m_TextBoxPassword2, "m_TextBoxPassword2");
      this.m_TextBoxPassword2.Name = "m_TextBoxPassword2";
      this.m_TextBoxPassword2.UseSystemPasswordChar = true;
      this.m_TextBoxPassword2.Validating += new System.ComponentModel.CancelEventHandler(this.OnPassword2Validating);
      resources.ApplyResources(this.m_LabelPassword2, "m_LabelPassword2");
      this.m_LabelPassword2.Name = "m_LabelPassword2";
      resources.ApplyResources(this.m_TextBoxPassword, "m_TextBoxPassword");
      this.m_TextBoxPassword.Name = "m_TextBoxPassword";
      this.m_TextBoxPassword.UseSystemPasswordChar = true;
      this.m_TextBoxPassword.Validating += new System.ComponentModel.CancelEventHandler(this.OnPasswordValidating);
      resources.ApplyResources(this.m_LabelPassword, "m_LabelPassword");
      this.m_LabelPassword.Name = "m_LabelPassword";
      resources.ApplyResources(this.m_TextBoxUser, "m_TextBoxUser");
      this.m_TextBoxUser.Name = "m_TextBoxUser";
      this.m_TextBoxUser.TextChanged += new System.EventHandler(this.OnUserTextChanged);
      this.m_TextBoxUser.Validating += new System.ComponentModel.CancelEventHandler(this.OnUserValidating);
      resources.ApplyResources(this.m_LabelUser, "m_LabelUser");
      this.m_LabelUser.Name = "m_LabelUser";
      resources.ApplyResources(this.m_TextBoxDomain, "m_TextBoxDomain");
      this.m_TextBoxDomain.Name = "m_TextBoxDomain";
      this.m_TextBoxDomain.TextChanged += new System.EventHandler(this.OnDomainTextChanged);
      this.m_TextBoxDomain.Validating += new System.ComponentModel.CancelEventHandler(this.OnDomainValidating);
      resources.ApplyResources(this.m_LabelDomain, "m_LabelDomain");
      this.m_LabelDomain.Name = "m_LabelDomain";
      resources.ApplyResources(this.m_RadioButtonUserAccount, "m_RadioButtonUserAccount");
      this.m_RadioButtonUserAccount.Name = "m_RadioButtonUserAccount";
      this.m_RadioButtonUserAccount.TabStop = true;
      this.m_RadioButtonUserAccount.UseVisualStyleBackColor = true;
      this.m_RadioButtonUserAccount.Click += new System.EventHandler(this.OnRadioButtonUserAccount);
      resources.ApplyResources(this.m_RadioButtonLocalSystem, "m_RadioButtonLocalSystem");
      this.m_RadioButtonLocalSystem.Checked = true;
      this.m_RadioButtonLocalSystem.Name = "m_RadioButtonLocalSystem";
      this.m_RadioButtonLocalSystem.TabStop = true;
      this.m_RadioButtonLocalSystem.UseVisualStyleBackColor = true;
      this.m_RadioButtonLocalSystem.Click += new System.EventHandler(this.OnRadioButtonLocalSystem);
      resources.ApplyResources(this.m_LabelServiceAccount, "m_LabelServiceAccount");
      this.m_LabelServiceAccount.Name = "m_LabelServiceAccount";
      resources.ApplyResources(this.m_ButtonBrowse, "m_ButtonBrowse");
      this.m_ButtonBrowse.Name = "m_ButtonBrowse";
      this.m_ButtonBrowse.UseVisualStyleBackColor = true;
      this.m_ButtonBrowse.Click += new System.EventHandler(this.OnBrowseServiceAccount);
      resources.ApplyResources(this.m_ButtonOk, "m_ButtonOk");
      this.m_ButtonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.m_ButtonOk.Name = "m_ButtonOk";
      this.m_ButtonOk.UseVisualStyleBackColor = true;
      resources.ApplyResources(this.m_ButtonCancel, "m_ButtonCancel");
      this.m_ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.m_ButtonCancel.Name = "m_ButtonCancel";
      this.m_ButtonCancel.UseVisualStyleBackColor = true;
      resources.ApplyResources(this.m_CheckBoxLoadBalancing, "m_CheckBoxLoadBalancing");
      this.m_CheckBoxLoadBalancing.Name = "m_CheckBoxLoadBalancing";
      this.m_CheckBoxLoadBalancing.UseVisualStyleBackColor = true;
      this.m_ErrorProvider.ContainerControl = this;
      this.AcceptButton = this.m_ButtonOk;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.m_ButtonCancel;
      this.Controls.Add(this.m_CheckBoxLoadBalancing);
      this.Controls.Add(this.m_ButtonCancel);
      this.Controls.Add(this.m_ButtonOk);
      this.Controls.Add(this.m_ButtonBrowse);
      this.Controls.Add(this.m_TextBoxPassword2);
      this.Controls.Add(this.m_LabelPassword2);
      this.Controls.Add(this.m_TextBoxPassword);
      this.Controls.Add(this.m_LabelPassword);
      this.Controls.Add(this.m_TextBoxUser);
      this.Controls.Add(this.m_LabelUser);
      this.Controls.Add(this.m_TextBoxDomain);
      this.Controls.Add(this.m_LabelDomain);
      this.Controls.Add(this.m_RadioButtonUserAccount);
      this.Controls.Add(this.m_RadioButtonLocalSystem);
      this.Controls.Add(this.m_LabelServiceAccount);
      this.HelpButton = true;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "ServiceSettingsForm";
      this.ShowInTaskbar = false;
      this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.OnHelpClicked);
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnHelpRequested);
      ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    /// <summary>
    /// Holds the error provider, which Dispose releases.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.TextBox m_TextBoxPassword2;
    private System.Windows.Forms.Label m_LabelPassword2;
    private System.Windows.Forms.TextBox m_TextBoxPassword;
    private System.Windows.Forms.Label m_LabelPassword;
    private System.Windows.Forms.TextBox m_TextBoxUser;
    private System.Windows.Forms.Label m_LabelUser;
    private System.Windows.Forms.TextBox m_TextBoxDomain;
    private System.Windows.Forms.Label m_LabelDomain;
    private System.Windows.Forms.RadioButton m_RadioButtonUserAccount;
    private System.Windows.Forms.RadioButton m_RadioButtonLocalSystem;
    private System.Windows.Forms.Label m_LabelServiceAccount;
    private System.Windows.Forms.Button m_ButtonBrowse;
    private System.Windows.Forms.Button m_ButtonOk;
    private System.Windows.Forms.Button m_ButtonCancel;
    private System.Windows.Forms.CheckBox m_CheckBoxLoadBalancing;
    private System.Windows.Forms.ErrorProvider m_ErrorProvider;
  }
}
