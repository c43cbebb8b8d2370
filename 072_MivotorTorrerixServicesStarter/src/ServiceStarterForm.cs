/*
 * Windows Forms view for starting, stopping and restarting a Windows service and for choosing the
 * account it runs under, either the local system account or a domain user with a password. The
 * constructor picks local or remote controller and account implementations, subscribes to the
 * service controller's events, loads state and binds it into the controls. The controllers call
 * back through the view properties, and most setters re-run themselves on the UI thread through
 * Control.Invoke when called from another thread. Two shared flags steer the flow: m_IsChanging
 * suppresses event-driven refreshes while a user action is being processed, and IsModified marks
 * unsaved account edits, which turns the main button into save-and-restart.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Security;
using System.Security.Principal;
using System.Windows.Forms;
using Mivotor.Torrerix.Common.Services;
using Mivotor.Torrerix.ServicesStarter.Presenter;
using Mivotor.Torrerix.ServicesStarter.Views;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;

namespace Mivotor.Torrerix.ServicesStarter
{
    /// <summary>
    /// Implements both view interfaces, so the same form instance is handed to the service
    /// controller and to the account controller as their view.
    /// </summary>
    public class ServiceStarterForm : Form, IWindowsServiceControllerView, IServiceAccountView
    {

        #region Member Variables

        /// <summary>
        /// Created only by the parameterized constructor; drives Load, Display, Start, Stop and
        /// Restart of the service.
        /// </summary>
        private readonly IWindowsServiceController m_WindowsServiceController;

        /// <summary>
        /// Reads, displays and saves the service logon account; created together with the service
        /// controller.
        /// </summary>
        private readonly IServiceAccountController m_ServiceAccount;

        /// <summary>
        /// The three error providers are created lazily by ValidateInputFields, so other code must
        /// null-check them before use.
        /// </summary>
        private ErrorProvider m_ErrorProviderDomain;
        private ErrorProvider m_ErrorProviderUser;
        private ErrorProvider m_ErrorProviderPassword;
        /// <summary>
        /// The next three flags hold the results of the most recent ValidateInputFields call and
        /// feed CanChangeConfiguration and ServiceOperationEnabled.
        /// </summary>
        private bool m_EmptyDomainField;
        private bool m_EmptyUserField;
        private bool m_EqualPasswordInput;
        /// <summary>
        /// Re-entrancy guard: set while a click or edit handler runs so that service events,
        /// Refresh and BindData do not overwrite the controls mid-change.
        /// </summary>
        private bool m_IsChanging;
        #endregion

        private IContainer components;
        private Label labelUserNote;
        private TableLayoutPanel tableLayoutPanel1;
        private RadioButtonAdv radioButtonAdvLocalSystem;
        private RadioButtonAdv radioButtonAdvDomainUser;
        private Label labelDomain;
        private Label labelUser;
        private Label labelPassword;
        private Label labelRetypePassword;
        private TextBoxExt textBoxDomain;
        private TextBoxExt textBoxUser;
        private MaskedEditBox maskedEditBoxPassword;
        private MaskedEditBox maskedEditBoxRetypePassword;
        private ButtonAdv buttonAdvRestartService;
        private Label labelUserMessage;
        private PictureBox pictureBoxUpdateProgress;
        private FlowLayoutPanel flowLayoutPanel1;
        private ButtonAdv buttonAdvBrowseUser;
        private ButtonAdv buttonAdvRefresh;

        /// <summary>
        /// Only builds the controls and sets the icon; no controllers exist after this constructor
        /// alone, so the parameterized one is the one that produces a working form.
        /// </summary>
        public ServiceStarterForm()
        {
            InitializeComponent();
            Icon = SchedulerEditorResources.CmUser;
        }

        /// <summary>
        /// Chains to the parameterless constructor first so the controls exist before the title,
        /// controllers and bindings are set up.
        /// </summary>
        public ServiceStarterForm(bool isDomainController)
            : this()
        {
            Text = Text + string.Format(" - {0}",
                                         (isDomainController
                                              ? SchedulerEditorResources.NAME_MAIN_NODE_ADMIN
                                              : SchedulerEditorResources.NAME_MAIN_NODE_LOCAL));

            // The flag is inverted: a non-domain-controller gets the local implementations and the
            // NAME_MAIN_NODE_LOCAL title suffix, a domain controller gets the remote ones and
            // NAME_MAIN_NODE_ADMIN.
            m_WindowsServiceController = GetWindowsServiceController(!isDomainController);
            m_ServiceAccount           = GetServiceAccountController(!isDomainController);
            m_IsChanging               = false;

            // Handlers are attached before Load, so any status change raised while loading already
            // leads to BindData.
            m_WindowsServiceController.OnSignalReceived      += OnWindowsServiceController_OnSignalReceived;
            m_WindowsServiceController.OnServiceStatusChanged += OnWindowsServiceController_OnServiceStatusChanged;

            m_WindowsServiceController.Load();
            BindData();
        }

        private IServiceAccountController GetServiceAccountController(bool isLocal)
        {
            return isLocal 
                ?  (IServiceAccountController)new LocalWindowsServiceAccount(this) 
                : new RemoteWindowsServiceAccount(this);
        }

        private IWindowsServiceController GetWindowsServiceController(bool isLocal)
        {
            return isLocal 
                ? (IWindowsServiceController)new LocalWindowsServiceController(this) 
                : new RemoteWindowsServiceController(this);
        }

        #region IViewBinding Members

        public bool IsModified { get; set; }

        /// <summary>
        /// Derived purely from the radio buttons: anything other than the local system button being
        /// checked reads as DomainAccount.
        /// </summary>
        public ServiceAccountType ServiceAccountType
        {

            get
            {
                return radioButtonAdvLocalSystem.Checked
                        ? ServiceAccountType.DefaultAccount
                        : ServiceAccountType.DomainAccount;
            }
            set
            {
                // Handlers are detached so that setting Checked programmatically does not run the
                // check-changed logic, which would call CheckForModification and Display on the
                // account controller.
                radioButtonAdvLocalSystem.CheckChanged -=
                    RadioButtonAdvLocalSystemCheckChanged;
                radioButtonAdvDomainUser.CheckChanged -=
                    RadioButtonAdvDomainUserCheckChanged;

                // While the user has unsaved edits, the value coming from the controller is
                // ignored so the user's selection is kept.
                if (!IsModified)
                {

                    switch (value)
                    {
                        case ServiceAccountType.DefaultAccount:
                            radioButtonAdvLocalSystem.Checked = true;
                            break;
                        case ServiceAccountType.DomainAccount:
                            radioButtonAdvDomainUser.Checked = true;
                            break;
                    }
                }

                radioButtonAdvLocalSystem.CheckChanged +=
                    RadioButtonAdvLocalSystemCheckChanged;
                radioButtonAdvDomainUser.CheckChanged +=
                    RadioButtonAdvDomainUserCheckChanged;
            }
        }

        /// <summary>
        /// The getter trims surrounding spaces; the setter detaches TextChanged so a programmatic
        /// value does not count as a user edit.
        /// </summary>
        public string Domain
        {
            get { return textBoxDomain.Text.Trim(); }
            set
            {
                textBoxDomain.TextChanged -= TextBoxDomainTextChanged;
                textBoxDomain.Text = value;
                textBoxDomain.TextChanged += TextBoxDomainTextChanged;
            }
        }

        public string UserName
        {
            get { return textBoxUser.Text.Trim(); }
            set
            {
                textBoxUser.TextChanged -= TextBoxUserTextChanged;
                textBoxUser.Text = value;
                textBoxUser.TextChanged += TextBoxUserTextChanged;
            }
        }          

        /// <summary>
        /// Shares labelUserMessage with ServiceControllerStateText, so whichever is written last is
        /// what the user sees.
        /// </summary>
        public string ErrorMessage
        {
            set
            {
                if (labelUserMessage.InvokeRequired)
                {
                    // Re-enters this setter on the UI thread through SetErrorMessage, which then
                    // takes the direct path below.
                    labelUserMessage.Invoke(new DoThreadedErrorMessage(SetErrorMessage), new object[] {value});
                    return;
                }
                labelUserMessage.Text = value;
            }
        }

        public SecureString SecurePassword
        {
            // Builds the SecureString from the password box only; the retype box is used solely
            // for the match check in ValidateInputFields.
            get { return ServiceControllerUtil.CreateSecureString(new StringReader(maskedEditBoxPassword.Text)); }
        }

        public bool ServiceOperationEnabled
        {
            set
            {
                // Validation runs first on the calling thread; off the UI thread it yields false
                // for all three flags, and the setter is then re-run on the UI thread, where
                // validation runs again with real values.
                ValidateInputFields(out m_EmptyDomainField,
                                              out m_EmptyUserField,
                                              out m_EqualPasswordInput);

                if (buttonAdvRestartService.InvokeRequired)
                {
                    buttonAdvRestartService.Invoke(new DoThreadedServiceOperationEnabled(DoThreadedServiceOperationEnable), new object[]{value});
                    return;
                }
                // A domain account needs a non-empty domain, a non-empty user and matching
                // passwords, while the local system account needs nothing more; for example value
                // true, DomainAccount and an empty domain box leaves the button disabled.
                buttonAdvRestartService.Enabled = value && (( ServiceAccountType == ServiceAccountType.DomainAccount &&
                                                                            !m_EmptyDomainField &&
                                                                            !m_EmptyUserField &&
                                                                             m_EqualPasswordInput) 
                                                          || ServiceAccountType != ServiceAccountType.DomainAccount);
            }
        }

        public string ServiceOperationText
        {
            set
            {
                if (buttonAdvRestartService.InvokeRequired)
                {
                    buttonAdvRestartService.Invoke(new DoThreadedServiceOperationText(SetServiceOperationText), new object[] {value});
                    return;
                }
                // With unsaved account edits the button always reads RestartService regardless of
                // the text the controller supplies, matching the click handler's save-and-restart
                // branch.
                buttonAdvRestartService.Text = IsModified ? SchedulerEditorResources.RestartService : value;
            }
        }

        /// <summary>
        /// Set from outside; the click handler reads it to choose between Stop and Start when
        /// nothing is modified.
        /// </summary>
        public bool IsRunning { get; set; }

        public string ServiceControllerStateText
        {
            set
            {
                if (labelUserMessage.InvokeRequired)
                {
                    labelUserMessage.Invoke(new DoThreadedServiceControllerState(SetServiceControllerStateText), new object[] {value});
                    return;
                }
                labelUserMessage.Text = value;            }
        }

        /// <summary>
        /// The progress picture's visibility doubles as the in-progress state, so the getter
        /// reflects exactly what is shown.
        /// </summary>
        public bool ServiceControllerIsInProgress
        {
            get { return pictureBoxUpdateProgress.Visible; }
            set
            {
                if (pictureBoxUpdateProgress.InvokeRequired)
                {
                    pictureBoxUpdateProgress.Invoke(new DoThreadedServiceControllerIsInProgress(SetServiceControllerIsInProgress), new object[] {value});
                    return;
                }
                pictureBoxUpdateProgress.Visible = value;
            }
        }

        /// <summary>
        /// Any TextChanged these assignments raise goes to the password handlers, which set
        /// IsModified to true.
        /// </summary>
        public void ClearPasswords()
        {
            maskedEditBoxPassword.Text = string.Empty;
            maskedEditBoxRetypePassword.Text = string.Empty;
        }

        /// <summary>
        /// The service part is always refreshed; the account part is skipped during a change or
        /// while edits are unsaved, so the user's typing is not replaced by stored values.
        /// </summary>
        public void BindData()
        {
            m_WindowsServiceController.Display();
            if (m_IsChanging || IsModified) return;
            m_ServiceAccount.Display();
            m_ServiceAccount.EnableForAdminsOnly(ServiceAccountType);
        }

        public void EnableForAdminsOnly(ServiceAccountType accountType, bool isAdmin)
        {
            // Credential fields are editable only for an admin with a non-default account, while
            // the radio buttons, browse button and action button depend on admin rights alone; for
            // example admin with DefaultAccount disables the four text boxes but enables the
            // radios, and a non-admin gets every control disabled.
            var enabled = isAdmin && !(accountType == ServiceAccountType.DefaultAccount);

            TextBoxDomainEnabled                     = enabled;
            TextBoxUserEnabled                       = enabled;
            ButtonAdvBrowseUserEnabled               = isAdmin;
            MaskedEditBoxPasswordEnabled             = enabled;
            MaskedEditBoxRetypePasswordEnabled       = enabled;
            RadioButtonAdvDomainUserEnabled          = isAdmin;
            RadioButtonAdvLocalSystemUserEnabled     = isAdmin;
            ButtonAdvRestartServiceEnabled           = isAdmin;
        }

        #endregion

        #region private properties

        /// <summary>
        /// Each private property in this region follows the same pattern: off the UI thread it
        /// invokes its Set helper, which re-enters the property on the UI thread and sets Enabled
        /// directly.
        /// </summary>
        private bool ButtonAdvRestartServiceEnabled
        {
            set
            {
                if (buttonAdvRestartService.InvokeRequired)
                {
                    buttonAdvRestartService.Invoke(new DoThreadedButtonAdvRestartServiceEnabled(SetButtonAdvRestartServiceEnabled), new object[] {value});
                    return;
                }

                buttonAdvRestartService.Enabled = value;
            }
        }

        private void SetButtonAdvRestartServiceEnabled(bool isenabled)
        {
            ButtonAdvRestartServiceEnabled = isenabled;
        }

        private bool RadioButtonAdvLocalSystemUserEnabled
        {
            set
            {
                if (radioButtonAdvLocalSystem.InvokeRequired)
                {
                    // Reuses the domain-user delegate type, which has the same single bool
                    // parameter.
                    radioButtonAdvLocalSystem.Invoke(new DoThreadedRadioButtonAdvDomainUserEnabled(SetRadioButtonAdvLocalSystemEnabled), new object[] {value});
                    return;
                }

                radioButtonAdvLocalSystem.Enabled = value;
            }
        }

        private void SetRadioButtonAdvLocalSystemEnabled(bool isenabled)
        {
            RadioButtonAdvLocalSystemUserEnabled = isenabled;
        }

        private bool RadioButtonAdvDomainUserEnabled
        {
            set
            {
                if (radioButtonAdvDomainUser.InvokeRequired)
                {
                    radioButtonAdvDomainUser.Invoke(new DoThreadedRadioButtonAdvDomainUserEnabled(SetRadioButtonAdvDomainUserEnabled), new object[] {value});
                    return;
                }

                radioButtonAdvDomainUser.Enabled = value;
            }
        }

        private void SetRadioButtonAdvDomainUserEnabled(bool isenabled)
        {
            RadioButtonAdvDomainUserEnabled = isenabled;
        }

        private bool MaskedEditBoxRetypePasswordEnabled
        {
            set
            {
                if (maskedEditBoxRetypePassword.InvokeRequired)
                {
                    maskedEditBoxRetypePassword.Invoke(new DoThreadedMaskedEditBoxRetypePasswordEnabled(SetMaskedEditBoxRetypePasswordEnabled), new object[] {value});
                    return;
                }

                maskedEditBoxRetypePassword.Enabled = value;
            }
        }

        private void SetMaskedEditBoxRetypePasswordEnabled(bool isenabled)
        {
            MaskedEditBoxRetypePasswordEnabled = isenabled;
        }

        private bool MaskedEditBoxPasswordEnabled
        {
            set
            {
                if (maskedEditBoxPassword.InvokeRequired)
                {
                    maskedEditBoxPassword.Invoke(new DoThreadedMaskedEditBoxPasswordEnabled(SetMaskedEditBoxPasswordEnabled), new object[] {value});
                    return;
                }

                maskedEditBoxPassword.Enabled = value;
            }
        }

        private void SetMaskedEditBoxPasswordEnabled(bool isenabled)
        {
            MaskedEditBoxPasswordEnabled = isenabled;
        }

        private bool ButtonAdvBrowseUserEnabled
        {
            set
            {
                if (buttonAdvBrowseUser.InvokeRequired)
                {
                    buttonAdvBrowseUser.Invoke(new DoThreadedButtonAdvBrowseUserEnabled(SetButtonAdvBrowseUserEnabled), new object[] {value});
                    return;
                }

                buttonAdvBrowseUser.Enabled = value;
            }
        }

        private void SetButtonAdvBrowseUserEnabled(bool isenabled)
        {
            ButtonAdvBrowseUserEnabled = isenabled;
        }

        private bool TextBoxDomainEnabled
        {
            set
            {
                if (textBoxDomain.InvokeRequired)
                {
                    textBoxDomain.Invoke(new DoThreadedTextBoxDomainEnabled(SetTextBoxDomainEnabled), new object[] {value});
                    return;
                }
                textBoxDomain.Enabled = value;
            }
        }

        private void SetTextBoxDomainEnabled(bool isenabled)
        {
            TextBoxDomainEnabled = isenabled;
        }

        private bool TextBoxUserEnabled
        {
            set
            {
                if (textBoxUser.InvokeRequired)
                {
                    textBoxUser.Invoke(new DoThreadedTextBoxUserEnabled(SetTextBoxUserEnabled), new object[] {value});
                    return;
                }
                textBoxUser.Enabled = value;
            }
        }

        private void SetTextBoxUserEnabled(bool isenabled)
        {
            TextBoxUserEnabled = isenabled;
        }
        #endregion

        #region private event handler

        private void SetErrorMessage(string errormessage)
        {
            ErrorMessage = errormessage;
        }

        private void SetServiceOperationText(string text)
        {
            ServiceOperationText = text;
        }

        private void SetServiceControllerIsInProgress(bool isinprogress)
        {
            ServiceControllerIsInProgress = isinprogress;
        }

        private void SetServiceControllerStateText(string text)
        {
            ServiceControllerStateText = text;
        }

        #endregion

        #region private thread methods
        /// <summary>
        /// Invoke target used by ServiceOperationEnabled to re-run that setter, including its
        /// validation, on the UI thread.
        /// </summary>
        private void DoThreadedServiceOperationEnable(bool value)
        {
            ServiceOperationEnabled = value;
        }
        #endregion

        #region private view events    
        #region private events

        /// <summary>
        /// Both controller events trigger a full rebind unless a user-driven change is in progress.
        /// </summary>
        private void OnWindowsServiceController_OnServiceStatusChanged(object sender, EventArgs e)
        {
            if (m_IsChanging) return;
            BindData();
        }

        private void OnWindowsServiceController_OnSignalReceived(object sender, EventArgs e)
        {
            if (m_IsChanging) return;
            BindData();
        }

        #endregion

        #region private design elements

        /// <summary>
        /// Main action button: the order of checks decides between save-and-restart, stop and
        /// start.
        /// </summary>
        private void ButtonAdvRestartServiceClick(object sender, EventArgs e)
        {
            // Blocks the action while a domain account is edited with empty fields or mismatched
            // passwords.
            if (!CanChangeConfiguration()) return;

            var btn = sender as ButtonAdv;
            if (btn == null) return;
            
            // Set before the long-running call so service events raised meanwhile do not rebind
            // the form under the user.
            m_IsChanging = true;
            btn.Enabled = false;
            try
            {
                // Unsaved account edits take priority over the running state: a modified form
                // always saves and restarts, even when the service is stopped.
                if (IsModified)
                {
                    SaveAndRestart();
                }
                else if (IsRunning)
                {
                    m_WindowsServiceController.Stop();
                }
                else
                {
                    m_WindowsServiceController.Start();
                }
            }
            catch (ServiceControllerAccessDeniedException ex)
            {
                // On access denied the flag is reset and state reloaded as in the normal path, but
                // the exception message is written after BindData so it replaces any state text
                // BindData put on the label.
                m_IsChanging = false;
                m_WindowsServiceController.Load();
                BindData();
                labelUserMessage.Text = ex.Message;
                return;
            }

            // The button disabled above is not re-enabled here directly; BindData and the view
            // setters it triggers decide its new state.
            m_IsChanging = false;
            m_WindowsServiceController.Load();
            BindData();
            // Repaints the form and all child controls after the rebind.
            Invalidate(true); 
        }
    
        /// <summary>
        /// Both branches clear IsModified and restart the service, so the outcome does not depend
        /// on what Save returns.
        /// </summary>
        private void SaveAndRestart()
        {
            if (m_ServiceAccount.Save())
            {
                IsModified = false;
                m_WindowsServiceController.Restart();
            }
            else
            {
                IsModified = false;
                m_WindowsServiceController.Restart();
            }
        }

        /// <summary>
        /// True when local system is selected, when the domain fields are filled and the passwords
        /// match, or when nothing has been edited; for example domain user selected, IsModified
        /// true and differing passwords gives false.
        /// </summary>
        private bool CanChangeConfiguration()
        {
            ValidateInputFields(out m_EmptyDomainField,
                                                out m_EmptyUserField,
                                                out m_EqualPasswordInput);
        
            return (radioButtonAdvLocalSystem.Checked)
                    || (m_EqualPasswordInput && !m_EmptyDomainField && !m_EmptyUserField)
                    || !IsModified;
        }

        private void ValidateInputFields(out bool emptyDomainField,
                                         out bool emptyUserField,
                                         out bool equalPasswordInput)
        {
            // Off the UI thread the three outputs are set to false and the validation runs on the
            // UI thread with boxed arguments, so this caller receives false for all three whatever
            // the UI pass finds.
            if (buttonAdvRestartService.InvokeRequired)
            {
                emptyDomainField = false;
                emptyUserField = false;
                equalPasswordInput = false;
                buttonAdvRestartService.Invoke(new DoThreadedValidateInputFields(DoThreadedValidateInputField), new object[] { emptyDomainField, emptyUserField, equalPasswordInput });
                return;
            }

            // Re-enables the action button as a side effect; ServiceOperationEnabled overrides it
            // right afterwards with its own rule.
            buttonAdvRestartService.Enabled = true;
            if (m_ErrorProviderPassword == null) m_ErrorProviderPassword = new ErrorProvider();
            if (m_ErrorProviderDomain == null) m_ErrorProviderDomain = new ErrorProvider();
            if (m_ErrorProviderUser == null) m_ErrorProviderUser = new ErrorProvider();

            var retype   = maskedEditBoxRetypePassword.Text;
            var password = maskedEditBoxPassword.Text;

            if (retype != null) retype.Trim();
            else retype = string.Empty;

            if (password != null) password.Trim();
            else password = string.Empty;

            // Without unsaved edits the passwords are treated as matching; with edits they must
            // compare equal, so "abc" against "abd" yields false.
            equalPasswordInput = !IsModified
                                 || (IsModified && retype.CompareTo(password) == 0);
            

            // The raw text is tested, so a box holding only spaces counts as filled here even
            // though the Domain and UserName getters trim it.
            emptyDomainField   = (string.IsNullOrEmpty(textBoxDomain.Text));
            emptyUserField     = (string.IsNullOrEmpty(textBoxUser.Text));

            // Error icons are only updated while the domain user option is selected; the outputs
            // above are still returned for the local system case.
            if (!radioButtonAdvDomainUser.Checked) return;

            if (!equalPasswordInput)
            {
                m_ErrorProviderPassword.SetIconAlignment(maskedEditBoxRetypePassword, ErrorIconAlignment.MiddleLeft);
                m_ErrorProviderPassword.SetError(maskedEditBoxRetypePassword, (SchedulerEditorResources.RetypePasswordDifference));
            }
            else
            {
                m_ErrorProviderPassword.SetError(maskedEditBoxRetypePassword, string.Empty);
            }

            if (emptyDomainField)
            {
                m_ErrorProviderDomain.SetIconAlignment(textBoxDomain, ErrorIconAlignment.MiddleLeft);
                m_ErrorProviderDomain.SetError(textBoxDomain, (SchedulerEditorResources.EmptyDomainValue));
            }
            else
            {
                m_ErrorProviderDomain.SetError(textBoxDomain, string.Empty);
            }

            if (emptyUserField)
            {
                m_ErrorProviderUser.SetIconAlignment(textBoxUser, ErrorIconAlignment.MiddleLeft);
                m_ErrorProviderUser.SetError(textBoxUser, (SchedulerEditorResources.EmptyUserNameValue));
            }
            else
            {
                m_ErrorProviderUser.SetError(textBoxUser, string.Empty);
            }
        }

        private void DoThreadedValidateInputField(out bool emptyDomainField,
                                                  out bool emptyUserField,
                                                  out bool equalPasswordInput)
        {
            ValidateInputFields(out emptyDomainField, out emptyUserField, out equalPasswordInput);
        }

        /// <summary>
        /// Lets the user pick an Active Directory user and fills the domain and user boxes from
        /// that user's security identifier.
        /// </summary>
        private void ButtonAdvBrowseUserClick(object sender, EventArgs e)
        {
            using (var userBrowserDialog = new ActiveDirectoryBrowserDialog())
            {
                // Held while the modal dialog is open so service events arriving meanwhile do not
                // rebind the form.
                m_IsChanging = true;

                if (userBrowserDialog.ShowDialog(this) != DialogResult.OK) 
                {
                    m_IsChanging = false;
                    return;                    
                }

                ValidateInputFields(out m_EmptyDomainField,
                                                out m_EmptyUserField,
                                                out m_EqualPasswordInput);
            
                // Selecting the domain user option here runs its check-changed handler when the
                // selection actually changes, which reattaches the text handlers before the boxes
                // are filled.
                radioButtonAdvDomainUser.Checked = true;

                #region New Active Directory Browser Dialog

                // The objectSid property holds the binary SID; if the user has none, nothing else
                // is changed.
                var binarySID = userBrowserDialog.SelectedUser.Properties["objectSid"].Value as byte[];
              
                if (binarySID == null) return;

                var securityIdentifier = new SecurityIdentifier(binarySID, 0);
                var ntaccount = (NTAccount)securityIdentifier.Translate(typeof(NTAccount));
                string domain, user;
                ServiceControllerUtil.SplitAccountNameFormat(ntaccount.ToString(), out domain, out user);
                // These assignments go through the TextChanged handlers when attached, so each box
                // triggers its own modification check and validation.
                textBoxDomain.Text = domain;
                textBoxUser.Text = user;

                #endregion
                m_ServiceAccount.CheckForModification();
                m_IsChanging = false;
                m_ServiceAccount.Display();
            }
        }

        /// <summary>
        /// CheckChanged fires for both the button that gets checked and the one that loses the
        /// check, so only the newly checked local system button continues.
        /// </summary>
        private void RadioButtonAdvLocalSystemCheckChanged(object sender, EventArgs e)
        {
            if (!sender.Equals(radioButtonAdvLocalSystem)) return;
            if (!radioButtonAdvLocalSystem.Checked) return;

            m_IsChanging = true;
            // Text handlers stay detached while local system is selected, so domain and user edits
            // are not validated or treated as modifications; the domain user handler reattaches
            // them.
            textBoxDomain.TextChanged -= TextBoxDomainTextChanged;
            textBoxUser.TextChanged -= TextBoxUserTextChanged;

            m_ServiceAccount.EnableForAdminsOnly(ServiceAccountType.DefaultAccount);
            m_ServiceAccount.CheckForModification();

            // The providers may not exist yet if ValidateInputFields has never run; stale icons
            // are removed because local system needs no credentials.
            if (m_ErrorProviderPassword != null)
                m_ErrorProviderPassword.Clear();

            if (m_ErrorProviderDomain != null)
                m_ErrorProviderDomain.Clear();

            if (m_ErrorProviderUser != null)
                m_ErrorProviderUser.Clear();

            m_IsChanging = false;
            m_ServiceAccount.Display();
        }

        private void RadioButtonAdvDomainUserCheckChanged(object sender, EventArgs e)
        {
            if(!sender.Equals(radioButtonAdvDomainUser)) return;
            if(!radioButtonAdvDomainUser.Checked) return;

            m_IsChanging = true;
            // Removing before adding keeps repeated selections from stacking another subscription
            // and restores the handlers detached by the local system handler.
            textBoxDomain.TextChanged -= TextBoxDomainTextChanged;
            textBoxUser.TextChanged -= TextBoxUserTextChanged;

            textBoxDomain.TextChanged += TextBoxDomainTextChanged;
            textBoxUser.TextChanged += TextBoxUserTextChanged;

            m_ServiceAccount.EnableForAdminsOnly(ServiceAccountType.DomainAccount);
            m_ServiceAccount.CheckForModification();

            // Runs after the controls are enabled so the error icons for empty or mismatched
            // credentials appear as soon as the domain option is chosen.
            ValidateInputFields(out m_EmptyDomainField, 
                                                    out m_EmptyUserField,
                                                    out m_EqualPasswordInput);

            m_IsChanging = false;
            m_ServiceAccount.Display();
        }

        /// <summary>
        /// Any keystroke in a password box marks the form modified, which also switches
        /// equalPasswordInput from its automatic true to a real comparison.
        /// </summary>
        private void MaskedEditBoxPasswordTextChanged(object sender, EventArgs e)
        {
            m_IsChanging = true;
            IsModified = true;
            ValidateInputFields(out m_EmptyDomainField,
                                                    out m_EmptyUserField,
                                                    out m_EqualPasswordInput);
            m_IsChanging = false;
        }

        private void MaskedEditBoxRetypePasswordTextChanged(object sender, EventArgs e)
        {
            m_IsChanging = true;
            IsModified = true;
            ValidateInputFields(out m_EmptyDomainField,
                                                   out m_EmptyUserField,
                                                   out m_EqualPasswordInput);
            m_IsChanging = false;
        }

        /// <summary>
        /// The account controller re-evaluates modification first; the stored values are
        /// redisplayed only when that check leaves the form unmodified.
        /// </summary>
        private void TextBoxDomainTextChanged(object sender, EventArgs e)
        {
            m_IsChanging = true;
            m_ServiceAccount.CheckForModification();
            ValidateInputFields(out m_EmptyDomainField,
                                                   out m_EmptyUserField,
                                                   out m_EqualPasswordInput);

            m_IsChanging = false;
            if (!IsModified) m_ServiceAccount.Display();
        }

        private void TextBoxUserTextChanged(object sender, EventArgs e)
        {
            m_IsChanging = true;
            m_ServiceAccount.CheckForModification();
            ValidateInputFields(out m_EmptyDomainField,
                                                   out m_EmptyUserField,
                                                   out m_EqualPasswordInput);
            m_IsChanging = false;
            if (!IsModified) m_ServiceAccount.Display();
        }

        /// <summary>
        /// Ignored while another action is in progress; otherwise reloads service state and rebinds
        /// like the constructor does.
        /// </summary>
        private void ButtonAdvRefreshClick(object sender, EventArgs e)
        {
            if (m_IsChanging) return;
            m_WindowsServiceController.Load();
            BindData();
        }

        #endregion
        #endregion

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServiceStarterForm));
            this.labelUserNote = new System.Windows.Forms.Label();
            this.labelPassword = new System.Windows.Forms.Label();
            this.labelRetypePassword = new System.Windows.Forms.Label();
            this.maskedEditBoxPassword = new Syncfusion.Windows.Forms.Tools.MaskedEditBox();
            this.maskedEditBoxRetypePassword = new Syncfusion.Windows.Forms.Tools.MaskedEditBox();
            this.buttonAdvRestartService = new Syncfusion.Windows.Forms.ButtonAdv();
            this.pictureBoxUpdateProgress = new System.Windows.Forms.PictureBox();
            this.buttonAdvBrowseUser = new Syncfusion.Windows.Forms.ButtonAdv();
            this.radioButtonAdvLocalSystem = new Syncfusion.Windows.Forms.Tools.RadioButtonAdv();
            this.radioButtonAdvDomainUser = new Syncfusion.Windows.Forms.Tools.RadioButtonAdv();
            this.labelDomain = new System.Windows.Forms.Label();
            this.labelUser = new System.Windows.Forms.Label();
            this.textBoxDomain = new Syncfusion.Windows.Forms.Tools.TextBoxExt();
            this.textBoxUser = new Syncfusion.Windows.Forms.Tools.TextBoxExt();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.labelUserMessage = new System.Windows.Forms.Label();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonAdvRefresh = new Syncfusion.Windows.Forms.ButtonAdv();
            ((System.ComponentModel.ISupportInitialize)(this.maskedEditBoxPassword)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.maskedEditBoxRetypePassword)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxUpdateProgress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonAdvLocalSystem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonAdvDomainUser)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxDomain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxUser)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelUserNote
            // 
            resources.ApplyResources(this.labelUserNote, "labelUserNote");
            this.tableLayoutPanel1.SetColumnSpan(this.labelUserNote, 4);
            this.labelUserNote.Name = "labelUserNote";
            // 
            // labelPassword
            // 
            resources.ApplyResources(this.labelPassword, "labelPassword");
            this.tableLayoutPanel1.SetColumnSpan(this.labelPassword, 3);
            this.labelPassword.Name = "labelPassword";
            // 
            // labelRetypePassword
            // 
            resources.ApplyResources(this.labelRetypePassword, "labelRetypePassword");
            this.tableLayoutPanel1.SetColumnSpan(this.labelRetypePassword, 3);
            this.labelRetypePassword.Name = "labelRetypePassword";
            // 
            // maskedEditBoxPassword
            // 
            this.maskedEditBoxPassword.BorderColor = System.Drawing.Color.Silver;
            this.maskedEditBoxPassword.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tableLayoutPanel1.SetColumnSpan(this.maskedEditBoxPassword, 3);
            resources.ApplyResources(this.maskedEditBoxPassword, "maskedEditBoxPassword");
            this.maskedEditBoxPassword.Name = "maskedEditBoxPassword";
            this.maskedEditBoxPassword.ShortcutsEnabled = false;
            this.maskedEditBoxPassword.UseSystemPasswordChar = true;
            this.maskedEditBoxPassword.TextChanged += new System.EventHandler(this.MaskedEditBoxPasswordTextChanged);
            // 
            // maskedEditBoxRetypePassword
            // 
            this.maskedEditBoxRetypePassword.BorderColor = System.Drawing.Color.Silver;
            this.maskedEditBoxRetypePassword.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tableLayoutPanel1.SetColumnSpan(this.maskedEditBoxRetypePassword, 3);
            resources.ApplyResources(this.maskedEditBoxRetypePassword, "maskedEditBoxRetypePassword");
            this.maskedEditBoxRetypePassword.Name = "maskedEditBoxRetypePassword";
            this.maskedEditBoxRetypePassword.ShortcutsEnabled = false;
            this.maskedEditBoxRetypePassword.UseSystemPasswordChar = true;
            this.maskedEditBoxRetypePassword.TextChanged += new System.EventHandler(this.MaskedEditBoxRetypePasswordTextChanged);
            // 
            // buttonAdvRestartService
            // 
            resources.ApplyResources(this.buttonAdvRestartService, "buttonAdvRestartService");
            this.buttonAdvRestartService.Name = "buttonAdvRestartService";
            this.buttonAdvRestartService.Click += new System.EventHandler(this.ButtonAdvRestartServiceClick);
            // 
            // pictureBoxUpdateProgress
            // 
            resources.ApplyResources(this.pictureBoxUpdateProgress, "pictureBoxUpdateProgress");
            this.pictureBoxUpdateProgress.ErrorImage = null;
            this.pictureBoxUpdateProgress.Image = global::Mivotor.Torrerix.ServicesStarter.SchedulerEditorResources.Connecting;
            this.pictureBoxUpdateProgress.InitialImage = null;
            this.pictureBoxUpdateProgress.Name = "pictureBoxUpdateProgress";
            this.tableLayoutPanel1.SetRowSpan(this.pictureBoxUpdateProgress, 2);
            this.pictureBoxUpdateProgress.TabStop = false;
            // 
            // buttonAdvBrowseUser
            // 
            resources.ApplyResources(this.buttonAdvBrowseUser, "buttonAdvBrowseUser");
            this.buttonAdvBrowseUser.Name = "buttonAdvBrowseUser";
            this.buttonAdvBrowseUser.Click += new System.EventHandler(this.ButtonAdvBrowseUserClick);
            // 
            // radioButtonAdvLocalSystem
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.radioButtonAdvLocalSystem, 4);
            resources.ApplyResources(this.radioButtonAdvLocalSystem, "radioButtonAdvLocalSystem");
            this.radioButtonAdvLocalSystem.Name = "radioButtonAdvLocalSystem";
            this.radioButtonAdvLocalSystem.ThemesEnabled = false;
            // 
            // radioButtonAdvDomainUser
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.radioButtonAdvDomainUser, 4);
            resources.ApplyResources(this.radioButtonAdvDomainUser, "radioButtonAdvDomainUser");
            this.radioButtonAdvDomainUser.Name = "radioButtonAdvDomainUser";
            this.radioButtonAdvDomainUser.ThemesEnabled = false;
            // 
            // labelDomain
            // 
            resources.ApplyResources(this.labelDomain, "labelDomain");
            this.tableLayoutPanel1.SetColumnSpan(this.labelDomain, 3);
            this.labelDomain.Name = "labelDomain";
            // 
            // labelUser
            // 
            resources.ApplyResources(this.labelUser, "labelUser");
            this.tableLayoutPanel1.SetColumnSpan(this.labelUser, 3);
            this.labelUser.Name = "labelUser";
            // 
            // textBoxDomain
            // 
            this.textBoxDomain.BorderColor = System.Drawing.Color.Silver;
            this.textBoxDomain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tableLayoutPanel1.SetColumnSpan(this.textBoxDomain, 3);
            resources.ApplyResources(this.textBoxDomain, "textBoxDomain");
            this.textBoxDomain.Name = "textBoxDomain";
            // 
            // textBoxUser
            // 
            this.textBoxUser.BorderColor = System.Drawing.Color.Silver;
            this.textBoxUser.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tableLayoutPanel1.SetColumnSpan(this.textBoxUser, 3);
            resources.ApplyResources(this.textBoxUser, "textBoxUser");
            this.textBoxUser.Name = "textBoxUser";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.labelUserNote, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.radioButtonAdvLocalSystem, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.radioButtonAdvDomainUser, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.labelDomain, 2, 5);
            this.tableLayoutPanel1.Controls.Add(this.labelUser, 2, 7);
            this.tableLayoutPanel1.Controls.Add(this.labelPassword, 2, 10);
            this.tableLayoutPanel1.Controls.Add(this.labelRetypePassword, 2, 12);
            this.tableLayoutPanel1.Controls.Add(this.textBoxDomain, 2, 6);
            this.tableLayoutPanel1.Controls.Add(this.textBoxUser, 2, 8);
            this.tableLayoutPanel1.Controls.Add(this.maskedEditBoxPassword, 2, 11);
            this.tableLayoutPanel1.Controls.Add(this.maskedEditBoxRetypePassword, 2, 13);
            this.tableLayoutPanel1.Controls.Add(this.buttonAdvRestartService, 2, 15);
            this.tableLayoutPanel1.Controls.Add(this.labelUserMessage, 4, 15);
            this.tableLayoutPanel1.Controls.Add(this.pictureBoxUpdateProgress, 3, 15);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 2, 9);
            this.tableLayoutPanel1.Controls.Add(this.buttonAdvRefresh, 4, 16);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // labelUserMessage
            // 
            this.labelUserMessage.AutoEllipsis = true;
            resources.ApplyResources(this.labelUserMessage, "labelUserMessage");
            this.labelUserMessage.BackColor = System.Drawing.Color.Transparent;
            this.labelUserMessage.ForeColor = System.Drawing.Color.Red;
            this.labelUserMessage.Name = "labelUserMessage";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.tableLayoutPanel1.SetColumnSpan(this.flowLayoutPanel1, 3);
            this.flowLayoutPanel1.Controls.Add(this.buttonAdvBrowseUser);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // buttonAdvRefresh
            // 
            resources.ApplyResources(this.buttonAdvRefresh, "buttonAdvRefresh");
            this.buttonAdvRefresh.Name = "buttonAdvRefresh";
            this.buttonAdvRefresh.Click += new System.EventHandler(this.ButtonAdvRefreshClick);
            // 
            // ServiceStarterForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "ServiceStarterForm";
            ((System.ComponentModel.ISupportInitialize)(this.maskedEditBoxPassword)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.maskedEditBoxRetypePassword)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxUpdateProgress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonAdvLocalSystem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonAdvDomainUser)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxDomain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxUser)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        /// <summary>
        /// Delegate types used with Control.Invoke to re-run a setter or helper on the UI thread;
        /// each matches the signature of the method it wraps.
        /// </summary>
        private delegate void DoThreadedTextBoxUserEnabled(bool isEnabled);
        private delegate void DoThreadedTextBoxDomainEnabled(bool isEnabled);
        private delegate void DoThreadedButtonAdvBrowseUserEnabled(bool isEnabled);
        private delegate void DoThreadedMaskedEditBoxPasswordEnabled(bool isEnabled);
        private delegate void DoThreadedMaskedEditBoxRetypePasswordEnabled(bool isEnabled);
        private delegate void DoThreadedRadioButtonAdvDomainUserEnabled(bool isEnabled);
        private delegate void DoThreadedButtonAdvRestartServiceEnabled(bool isEnabled);

        /// <summary>
        /// Its out parameters are filled in the Invoke argument array rather than in the caller's
        /// variables.
        /// </summary>
        private delegate void DoThreadedValidateInputFields(out bool emptyDomainField,
                                                   out bool emptyUserField,
                                                   out bool equalPasswordInput);

        private delegate void DoThreadedServiceOperationText(string setServiceServiceOperationText);
        private delegate void DoThreadedServiceOperationEnabled(bool value);
        private delegate void DoThreadedErrorMessage(string errorMessage);
        private delegate void DoThreadedServiceControllerState(string setServiceControllerStateText);
        private delegate void DoThreadedServiceControllerIsInProgress(bool isInProgress);
    }
}
