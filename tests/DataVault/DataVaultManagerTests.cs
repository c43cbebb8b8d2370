/*
 * Each test builds a disposable DataVaultManager harness with its own Folder, may create vaults
 * through the management client before the window opens, and then drives the main form through Run
 * with a callback. Every dialog a button opens is answered by a WhenShown handler registered
 * before that click. The Click and Select helpers pump messages for a fixed time so that the
 * form's refreshes land. Vaults(main) gives one "name | schema version" entry per listed vault.
 * After Run, the tests check the harness's collected messages, files under Folder and the audit
 * trail read for this host's name.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml.Linq;
using System.Windows.Forms;
using Mivotor.Torrerix.Data.Configuration;
using Mivotor.Torrerix.Data.DataVaultManagementClient;
using Syncfusion.Windows.Forms.Tools;
using Xunit;

namespace DataVault.Tests
{
    // Part 001, the data-vault manager, started as its Main does and logged on as admin; the vaults are those the
    // data-vault service stand-in keeps in a folder of the test.
    [Collection("WinForms")]
    public class DataVaultManagerTests
    {
        /// <summary>
        /// Creates a standard vault directly through the client, named and placed under the harness
        /// folder. Tests call it before Run, so the vault is already there when the main list
        /// loads.
        /// </summary>
        private static void Create(DataVaultManager manager, string name)
        {
            new DataVaultManagementClient().CreateStandardDataVault(null, new CreateTorrerix7StandardDataVaultParameters
            {
                DataVaultName = name,
                Settings = new Torrerix7DataVaultSettings(),
                DataVaultFolderPath = Path.Combine(manager.Folder, name)
            });
        }

        /// <summary>
        /// Find locates the button by name. The fixed pump afterwards lets any dialog handler and
        /// the list refresh that follow the click run before the test goes on.
        /// </summary>
        private static void Click(Form form, string button)
        {
            DataVaultManager.Find<Button>(form, button).PerformClick();
            DataVaultManager.PumpFor(300);
        }

        /// <summary>
        /// Single throws if the vault is missing or listed twice. The pump after selecting lets the
        /// form update its buttons for the selection.
        /// </summary>
        private static void Select(Form main, string vault)
        {
            ListView list = DataVaultManager.Field<ListView>(main, "m_ListViewDataVaults");
            list.Items.Cast<ListViewItem>().Single(item => item.Text == vault).Selected = true;
            DataVaultManager.PumpFor(200);
        }

        [Fact]
        public void AVaultCreatedInTheWizardIsListedWithItsSchema_TheLicenceRefusalIsShownAndLeavesGlpModeOff()
        {
            using (var manager = new DataVaultManager())
            {
                // Starts as true so that the check after Run fails if the wizard handler never
                // reached the GLP box.
                bool glpModeEnabled = true;
                manager.Run(main =>
                {
                    Assert.Equal("Data Vault Manager - Local Machine", main.Text);
                    Assert.Empty(DataVaultManager.Vaults(main));
                    manager.WhenShown("DataVaultSetupWizard", wizard =>
                    {
                        var control = DataVaultManager.Find<WizardControl>(wizard, "m_WizardControl");
                        // Choosing the standard kind and pressing Next leads to the page with the
                        // name and path boxes; the pump lets that page change finish.
                        DataVaultManager.Find<RadioButton>(wizard, "m_RadioButtonStandardDataVault").Checked = true;
                        control.NextButton.PerformClick();
                        DataVaultManager.PumpFor(300);
                        DataVaultManager.Find<TextBox>(wizard, "m_TextBoxDataVaultName").Text = "Lab";
                        DataVaultManager.Find<TextBox>(wizard, "m_TextBoxPath").Text = Path.Combine(manager.Folder, "Lab");
                        // Read before Finish. It is expected to be disabled because the licence
                        // was refused, which the message checked after Run reports.
                        glpModeEnabled = DataVaultManager.Find<CheckBox>(wizard, "m_CheckBoxGlpMode").Enabled;
                        control.FinishButton.PerformClick();
                    });
                    Click(main, "m_ButtonCreate");
                    // Creation finishes asynchronously, so the test waits for the vault to appear
                    // with its schema before comparing the whole list.
                    DataVaultManager.PumpUntil(() => DataVaultManager.Vaults(main).Any(v => v.EndsWith("7.3.3")));
                    Assert.Equal(new[] { "Lab | 7.3.3" }, DataVaultManager.Vaults(main));
                });
                Assert.False(glpModeEnabled);
                Assert.Equal(new[] { "Data Vault versioning license retrieval failed. The licence server refused the licence: NotGranted." }, manager.Messages);
                Assert.True(Directory.Exists(Path.Combine(manager.Folder, "Lab")));
            }
        }

        [Fact]
        public void ADismountedVaultIsOfferedByItsDatabaseAndMounted()
        {
            using (var manager = new DataVaultManager())
            {
                Create(manager, "Archive");
                var client = new DataVaultManagementClient();
                manager.Run(main =>
                {
                    // Once dismounted, the only vault leaves the list, so the list is empty.
                    Select(main, "Archive");
                    Click(main, "m_ButtonDismount");
                    Assert.Empty(DataVaultManager.Vaults(main));
                    string[] offered = null;
                    manager.WhenShown("DataVaultSetupWizard", wizard =>
                    {
                        var control = DataVaultManager.Find<WizardControl>(wizard, "m_WizardControl");
                        DataVaultManager.Find<RadioButton>(wizard, "m_RadioButtonStandardDataVault").Checked = true;
                        control.NextButton.PerformClick();
                        DataVaultManager.PumpFor(300);
                        // The database combo must offer the dismounted vault's database by name.
                        offered = DataVaultManager.Find<ComboBox>(wizard, "m_ComboBoxDatabase").Items.Cast<string>().ToArray();
                        control.FinishButton.PerformClick();
                    });
                    Click(main, "m_ButtonMount");
                    // Mounting also completes later, so the test waits for the single entry.
                    DataVaultManager.PumpUntil(() => DataVaultManager.Vaults(main).Length == 1);
                    Assert.Equal(new[] { "Archive" }, offered);
                    Assert.Equal(new[] { "Archive | 7.3.3" }, DataVaultManager.Vaults(main));
                });
                // After mounting, no standard database is left that could be mounted.
                Assert.Empty(client.GetMountableStandardDatabases());
            }
        }

        // The audit of version-6 sources
        [Fact]
        public void AnAccessDatabaseOfVersion6IsMountedAsADataSourceAndListed()
        {
            using (var manager = new DataVaultManager())
            {
                string database = Path.Combine(manager.Folder, "Cm6Lab.mdb");
                // Nothing else has created the harness folder yet, so it is made here before an
                // empty database file is written into it.
                Directory.CreateDirectory(manager.Folder);
                File.WriteAllBytes(database, new byte[0]);
                string[] sources = null;
                manager.Run(main =>
                {
                    manager.WhenShown("Chromeleon6DatasourcesForm", form =>
                    {
                        // Mono's open-file dialog: the file-name box is its editable combo box
                        manager.WhenShown("DialogForm", open =>
                        {
                            // Picks a ComboBox of exactly that type that is not a drop-down list,
                            // that is, the editable one.
                            open.Controls.OfType<ComboBox>().First(box => box.GetType() == typeof(ComboBox) && box.DropDownStyle != ComboBoxStyle.DropDownList).Text = database;
                            // Stripping the ampersand lets a "&Open" caption match.
                            open.Controls.OfType<Button>().First(button => button.Text.Replace("&", string.Empty) == "Open").PerformClick();
                        });
                        Click(form, "m_ButtonBrowse");
                        // Each row is read as its name plus its second column, which must read
                        // "System DB".
                        sources = DataVaultManager.Field<ListView>(form, "m_ListViewDatasources").Items.Cast<ListViewItem>()
                            .Select(item => item.Text + " | " + item.SubItems[1].Text).ToArray();
                        // Closing the sources form hands control back to the main window, so the
                        // Click that opened it can return.
                        form.Close();
                    });
                    Click(main, "m_ButtonMountChromeleon6");
                    DataVaultManager.PumpUntil(() => DataVaultManager.Vaults(main).Length == 1);
                    // Only the name part before the separator is compared; the version part is not
                    // checked here.
                    Assert.Equal("Cm6Lab", DataVaultManager.Vaults(main).Single().Split('|')[0].Trim());
                    Select(main, "Cm6Lab");
                    Click(main, "m_ButtonDismount");
                });
                Assert.Equal(new[] { "Cm6Lab | System DB" }, sources);
                // audited under the logged-on user and the program, as mount and dismount
                Assert.Equal(new[] { "Mount Cm6Lab admin Data Vault Manager", "Dismount Cm6Lab admin Data Vault Manager" },
                    new Mivotor.Torrerix.Data.Common.Configuration.DataVaultManagementAuditTrail().GetEntries(System.Net.Dns.GetHostName())
                        .Select(e => string.Join(" ", e.Operation, e.DataVault, e.UserName, e.Application)));
            }
        }

        [Fact]
        public void DismountTakesTheSelectedVaultOffTheListAndItsDatabaseCanBeMountedAgain()
        {
            using (var manager = new DataVaultManager())
            {
                Create(manager, "Lab");
                Create(manager, "QC");
                manager.Run(main =>
                {
                    // The two vaults created before Run may not be listed at once, so the test
                    // waits for both.
                    DataVaultManager.PumpUntil(() => DataVaultManager.Vaults(main).Length == 2);
                    Select(main, "QC");
                    Click(main, "m_ButtonDismount");
                    // Only the first word of each entry, the name, is compared.
                    Assert.Equal(new[] { "Lab" }, DataVaultManager.Vaults(main).Select(v => v.Split(' ')[0]));
                });
                // The dismounted vault's database becomes mountable again, and nothing else is.
                Assert.Equal(new[] { "QC" }, new DataVaultManagementClient().GetMountableStandardDatabases().Select(d => d.Name));
                Assert.Empty(manager.Messages);
            }
        }

        [Fact]
        public void RenamingAVaultInTheListRenamesItButNotToANameInUse()
        {
            using (var manager = new DataVaultManager())
            {
                Create(manager, "Lab");
                Create(manager, "QC");
                manager.Run(main =>
                {
                    DataVaultManager.PumpUntil(() => DataVaultManager.Vaults(main).All(v => v.EndsWith("7.3.3")));
                    ListView list = DataVaultManager.Field<ListView>(main, "m_ListViewDataVaults");
                    // Label editing is not driven through the list. The non-public handler is
                    // invoked directly with LabelEditEventArgs made by the test.
                    MethodInfo finished = main.GetType().GetMethod("OnFinishedLabelEditing", BindingFlags.Instance | BindingFlags.NonPublic);
                    int qc = list.Items.Cast<ListViewItem>().Single(item => item.Text == "QC").Index;
                    // Renaming QC to Lab, a name already in use, must be refused by setting
                    // CancelEdit. It also raises the single message checked after Run.
                    var refused = new LabelEditEventArgs(qc, "Lab");
                    finished.Invoke(main, new object[] { list, refused });
                    Assert.True(refused.CancelEdit);

                    // A name not in use is accepted, and the list is refreshed afterwards, so the
                    // test waits for the new name to appear.
                    finished.Invoke(main, new object[] { list, new LabelEditEventArgs(qc, "QC 2024") });
                    DataVaultManager.PumpUntil(() => DataVaultManager.Vaults(main).Any(v => v.StartsWith("QC 2024")));
                    Assert.Equal(new[] { "Lab", "QC 2024" }, DataVaultManager.Vaults(main).Select(v => v.Split('|')[0].Trim()));
                });
                Assert.Equal(new[] { "A local and fully managed Data Vault is already present on this computer." }, manager.Messages);
            }
        }

        [Fact]
        public void TheAuditTrailShowsEachManagementActionWithUserAndProgram()
        {
            using (var manager = new DataVaultManager())
            {
                Create(manager, "Lab");
                string[] rows = null;
                manager.Run(main =>
                {
                    Select(main, "Lab");
                    Click(main, "m_ButtonDismount");
                    Click(main, "m_ButtonShowAuditTrail");
                    Form trail = Application.OpenForms.Cast<Form>().Single(f => f.Name == "AuditTrailForm");
                    rows = DataVaultManager.Find<ListView>(trail, "m_ListViewAuditTrail").Items.Cast<ListViewItem>()
                        .Select(item => string.Join(" | ", item.SubItems.Cast<ListViewItem.ListViewSubItem>().Skip(1).Take(5).Select(s => s.Text))).ToArray();
                    trail.Close();
                });
                Assert.Equal(2, rows.Length);
                Assert.StartsWith("Create | Lab | ", rows[0]);
                Assert.Equal("Dismount | Lab | admin | " + Environment.MachineName + " | Data Vault Manager", rows[1]);
            }
        }

        // Issue 45: the actions that the user list names ask for a comment or a second user's authorization
        [Fact]
        public void ConfiguredPrivilegedActionsAskForACommentOrASecondUsersAuthorizationAndAuditTheComment()
        {
            using (var manager = new DataVaultManager())
            {
                Create(manager, "Lab");
                Create(manager, "QC");
                string users = Path.Combine(manager.Folder, "users.xml");
                // The user list has two users and two configured actions: dismount asks for a
                // comment, and rename asks for another user's authorization.
                new XElement("UserManagement",
                    new XElement("User", new XAttribute("Name", "admin"), new XAttribute("Password", "admin")),
                    new XElement("User", new XAttribute("Name", "qa"), new XAttribute("Password", "qa-pass")),
                    new XElement("PrivilegedAction", new XAttribute("Id", "DismountDataVault"), new XAttribute("Comment", true)),
                    new XElement("PrivilegedAction", new XAttribute("Id", "RenameDataVault"), new XAttribute("Authorization", true))).Save(users);
                // USER_LIST points the program at this file. It is cleared in finally so that
                // later tests run without it.
                Environment.SetEnvironmentVariable("USER_LIST", users);
                try
                {
                    manager.Run(main =>
                    {
                        DataVaultManager.PumpUntil(() => DataVaultManager.Vaults(main).Length == 2);
                        Action<Form, string, string, string> confirm = (dialog, comment, user, password) =>
                        {
                            DataVaultManager.Find<TextBox>(dialog, "m_Comment").Text = comment;
                            DataVaultManager.Find<TextBox>(dialog, "m_UserName").Text = user;
                            DataVaultManager.Find<TextBox>(dialog, "m_Password").Text = password;
                            DataVaultManager.Find<Button>(dialog, "m_ButtonOk").PerformClick();
                        };
                        // The dismount dialog asks only for a comment, so the user box is hidden.
                        // A blank comment is refused and the dialog stays open, which is why the
                        // handler confirms twice.
                        manager.WhenShown("AuthorizationCommentDialog", dialog =>
                        {
                            Assert.False(DataVaultManager.Find<TextBox>(dialog, "m_UserName").Visible);
                            confirm(dialog, " ", null, "admin");
                            confirm(dialog, "study closed", null, "admin");
                        });
                        Select(main, "QC");
                        Click(main, "m_ButtonDismount");
                        // A rename must be authorized by someone other than the logged-on admin.
                        // Admin is refused, then qa with a wrong password, and qa with the right
                        // password is accepted.
                        manager.WhenShown("AuthorizationCommentDialog", dialog =>
                        {
                            confirm(dialog, "typo", "admin", "admin");
                            confirm(dialog, "typo", "qa", "wrong");
                            confirm(dialog, "typo", "qa", "qa-pass");
                        });
                        ListView list = DataVaultManager.Field<ListView>(main, "m_ListViewDataVaults");
                        main.GetType().GetMethod("OnFinishedLabelEditing", BindingFlags.Instance | BindingFlags.NonPublic)
                            .Invoke(main, new object[] { list, new LabelEditEventArgs(list.Items.Cast<ListViewItem>().Single(item => item.Text == "Lab").Index, "Lab 2") });
                        DataVaultManager.PumpUntil(() => DataVaultManager.Vaults(main).Any(v => v.StartsWith("Lab 2")));
                        Assert.Equal(new[] { "Lab 2" }, DataVaultManager.Vaults(main).Select(v => v.Split('|')[0].Trim()));
                    });
                }
                finally
                {
                    Environment.SetEnvironmentVariable("USER_LIST", null);
                }
                // The three refusals, in the order they happened.
                Assert.Equal(new[] { "A comment is required.", "The action must be authorized by another user.", "The user name or the password is wrong." }, manager.Messages);
                // Skip(2) passes over the two Create entries. The comments given in the dialogs
                // are stored with the audited actions.
                Assert.Equal(new[] { "Dismount QC admin study closed", "Rename to Lab 2 Lab admin typo" },
                    new Mivotor.Torrerix.Data.Common.Configuration.DataVaultManagementAuditTrail().GetEntries(System.Net.Dns.GetHostName())
                        .Skip(2).Select(e => string.Join(" ", e.Operation, e.DataVault, e.UserName, e.Comment)));
            }
        }

        // Mono has no service control manager, so the Upgrade button's stop of the instrument controller
        // service fails (System.ServiceProcess is not implemented); the upgrade behind it runs here.
        [Fact]
        public void AnOlderSchemaIsUpgradedToTheVersionChosenInTheSchemaDialog()
        {
            using (var manager = new DataVaultManager())
            {
                Create(manager, "Old");
                // The vault's single database file is rewritten with an older SchemaVersion, so
                // the vault is listed as needing an upgrade.
                string database = Directory.GetFiles(Path.Combine(manager.Folder, "vaults", "Databases")).Single();
                XElement stored = XElement.Load(database);
                stored.SetAttributeValue("SchemaVersion", "7.2.10");
                stored.Save(database);
                bool compatibleOffered = false;
                manager.Run(main =>
                {
                    DataVaultManager.PumpUntil(() => DataVaultManager.Vaults(main).Any(v => v.EndsWith("7.2.10")));
                    Select(main, "Old");
                    // The upgrade button is enabled only while the selected vault's schema is
                    // older.
                    Assert.True(DataVaultManager.Find<Button>(main, "m_ButtonUpgradeSchema").Enabled);
                    manager.WhenShown("SelectDataVaultSchema", dialog =>
                    {
                        // Records whether the dialog lets the compatible schema be chosen, which
                        // is checked after Run.
                        compatibleOffered = DataVaultManager.Find<RadioButton>(dialog, "m_731SchemaRadioButton").Enabled;
                        DataVaultManager.Find<RadioButton>(dialog, "m_732SchemaRadioButton").Checked = true;
                        DataVaultManager.Find<Button>(dialog, "m_ButtonOk").PerformClick();
                    });
                    ListViewItem item = DataVaultManager.Field<ListView>(main, "m_ListViewDataVaults").SelectedItems[0];
                    // The exact parameter types pick the overload. The returned Task is pumped to
                    // completion so that its continuations can run on the UI thread.
                    var upgrade = (Task)main.GetType().GetMethod("UpdateSchemaAsync", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(string), typeof(ListViewItem) }, null)
                        .Invoke(main, new object[] { "to the recent schema", item });
                    DataVaultManager.PumpUntil(() => upgrade.IsCompleted);
                    Assert.Equal(new[] { "Old | 7.3.3" }, DataVaultManager.Vaults(main));
                    // Once the vault is at 7.3.3, the upgrade button is disabled.
                    Assert.False(DataVaultManager.Find<Button>(main, "m_ButtonUpgradeSchema").Enabled);
                });
                Assert.True(compatibleOffered);
                Assert.Equal("Upgrade schema to 7.3.3", new Mivotor.Torrerix.Data.Common.Configuration.DataVaultManagementAuditTrail().GetEntries(System.Net.Dns.GetHostName()).Last().Operation);
            }
        }

        [Fact]
        public void AMultiUserVaultIsConfiguredWithItsHostAsTheFileServer()
        {
            using (var manager = new DataVaultManager())
            {
                // A multi-user vault on a SQL Server connection, with its raw files under the
                // harness folder.
                new DataVaultManagementClient().CreateMultiUserDataVault(null, new CreateTorrerix7MultiUserDataVaultParameters
                {
                    DataVaultName = "Network",
                    Settings = new Torrerix7DataVaultSettings(),
                    ConnectionString = "Data Source=dbserver;Initial Catalog=Network;Integrated Security=True",
                    DataProvider = MultiUserDataProvider.SqlServer,
                    RawFileRootPath = Path.Combine(manager.Folder, "Network")
                });
                string[] servers = null;
                manager.Run(main =>
                {
                    DataVaultManager.PumpUntil(() => DataVaultManager.Vaults(main).Any(v => v.EndsWith("7.3.3")));
                    Select(main, "Network");
                    manager.WhenShown("ConfigureDataVaultForm", configure =>
                    {
                        // Gives the configure form time to fill its server list before it is read.
                        DataVaultManager.PumpFor(300);
                        servers = DataVaultManager.Find<ListView>(configure, "m_ListViewLoadBalancingServers").Items.Cast<ListViewItem>().Select(item => item.Text).ToArray();
                        DataVaultManager.Find<Button>(configure, "m_ButtonOk").PerformClick();
                    });
                    Click(main, "m_ButtonConfigure");
                });
                // The load-balancing list must name only this host.
                Assert.Equal(new[] { System.Net.Dns.GetHostName() }, servers);
                Assert.Equal("Configure", new Mivotor.Torrerix.Data.Common.Configuration.DataVaultManagementAuditTrail().GetEntries(System.Net.Dns.GetHostName()).Last().Operation);
                Assert.Empty(manager.Messages);
            }
        }

        [Fact]
        public void TheServiceSettingsSetTheDataVaultServiceAccount()
        {
            using (var manager = new DataVaultManager())
            {
                manager.Run(main =>
                {
                    manager.WhenShown("ServiceSettingsForm", settings =>
                    {
                        // The service account starts out as Local System.
                        Assert.True(DataVaultManager.Find<RadioButton>(settings, "m_RadioButtonLocalSystem").Checked);
                        DataVaultManager.Find<RadioButton>(settings, "m_RadioButtonUserAccount").Checked = true;
                        DataVaultManager.Find<TextBox>(settings, "m_TextBoxDomain").Text = "LAB";
                        DataVaultManager.Find<TextBox>(settings, "m_TextBoxUser").Text = "vaultsvc";
                        DataVaultManager.Find<TextBox>(settings, "m_TextBoxPassword").Text = "secret";
                        DataVaultManager.Find<TextBox>(settings, "m_TextBoxPassword2").Text = "secret";
                        DataVaultManager.Find<Button>(settings, "m_ButtonOk").PerformClick();
                    });
                    Click(main, "m_ButtonServiceSettings");
                });
                // The saved account joins the domain and the user with a backslash.
                Assert.Equal(@"LAB\vaultsvc", (string)XElement.Load(Path.Combine(manager.Folder, "services", "TorrerixDataVault.xml")).Attribute("Account"));
                // Saving leads to exactly one message, which asks to restart the service.
                Assert.Equal(new[] { "You need to restart the Data Vault Service for the new configuration to take effect. Do you want to restart the Data Vault Service now?" }, manager.Messages);
            }
        }

        [Fact]
        public void ALockedClientIsUnlockedWithThePasswordOfTheLoggedOnUser()
        {
            using (var manager = new DataVaultManager())
            {
                // Set inside Run and checked afterwards; it stays None if LockClient never
                // returned.
                DialogResult result = DialogResult.None;
                string refusal = null;
                manager.Run(main =>
                {
                    manager.WhenShown("UnlockClientForm", unlock =>
                    {
                        DataVaultManager.Find<TextBox>(unlock, "textBoxPassword").Text = "wrong";
                        DataVaultManager.Find<Button>(unlock, "buttonUnlock").PerformClick();
                        // The error label text, read after the wrong password, must not be empty.
                        refusal = DataVaultManager.Find<Label>(unlock, "labelError").Text;
                        DataVaultManager.Find<TextBox>(unlock, "textBoxPassword").Text = "admin";
                        DataVaultManager.Find<Button>(unlock, "buttonUnlock").PerformClick();
                    });
                    // LockClient is public but is reached by reflection on the form's runtime
                    // type. Given false, it shows the unlock form, and that form's handler above
                    // answers it. It returns the dialog result.
                    result = (DialogResult)main.GetType().GetMethod("LockClient").Invoke(main, new object[] { false });
                    Assert.True(main.Visible);
                });
                Assert.Equal(DialogResult.OK, result);
                Assert.False(string.IsNullOrEmpty(refusal));
            }
        }
    }
}
