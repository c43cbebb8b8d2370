/*
 * Exercises the generic configuration dialog by showing it modally and driving its tree, property
 * grid, tabs and buttons from inside its Shown event. Show attaches that handler before calling
 * ShowConfigurationDialog. It keeps any exception thrown inside the dialog and rethrows it once
 * the modal loop returns, so failures reach the test thread. Each test first sets the
 * Configuration XML, then acts on controls found by name. Afterwards it checks the accepted flag
 * and, for OK, the Configuration read back.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.DDK.Implementation;
using Xunit;

namespace DriverKit.Tests
{
    // Part 088: the generic configuration dialog, driven through its own controls once it is shown.
    public class GenericConfigTests
    {
        /// <summary>
        /// Minimal exchange with no owner window and debug mode off, which keeps nodes marked
        /// hidden="true" out of the dialog.
        /// </summary>
        private class Exchange : IConfigDriverExchange
        {
            public IWin32Window ParentWindow { get { return null; } }
            public bool DebugMode { get { return false; } }
        }

        /// <summary>
        /// Records the last text sent and answers every request with "Reply", so the receive box
        /// can be compared with a known value.
        /// </summary>
        private class SendReceiveExchange : Exchange, IConfigSendReceive
        {
            public string Sent;

            public void SendReceive(string send, out string receive)
            {
                Sent = send;
                receive = "Reply";
            }
        }

        /// <summary>
        /// One visible Device branch holding a visible Flow leaf and a hidden Serial leaf, plus a
        /// hidden Service branch; with debug mode off only Pump and Flow should appear.
        /// </summary>
        private const string Configuration =
            "<Configuration><Driver><Device name=\"Pump\"><Flow description=\"ml/min\">1.0</Flow><Serial hidden=\"true\">7</Serial></Device>" +
            "<Service hidden=\"true\"><Level>3</Level></Service></Driver></Configuration>";

        private static T Find<T>(Form form, string name) where T : Control
        {
            // Find with searchAll true also searches nested containers; indexing [0] throws
            // IndexOutOfRangeException when no control has that name, and the cast throws when the
            // type differs.
            return (T)form.Controls.Find(name, true)[0];
        }

        // Runs whileShown inside the modal dialog; the dialog is closed if whileShown fails or leaves it open.
        private static bool Show(CmDDKGenericCfg form, IConfigDriverExchange exchange, Action whileShown)
        {
            // Written by the Shown handler, because an exception escaping that handler would be
            // raised inside the modal message loop instead of reaching the test.
            Exception failure = null;
            form.Shown += delegate
            {
                try
                {
                    whileShown();
                }
                catch (Exception e)
                {
                    failure = e;
                }
                finally
                {
                    // Clicking OK or Cancel sets DialogResult, which already ends the modal loop;
                    // only a dialog left at None is closed here, so a failing step cannot leave
                    // the test waiting on an open window.
                    if (form.DialogResult == DialogResult.None)
                        form.Close();
                }
            };
            // Blocks until the dialog closes; the Shown handler and whileShown run inside this
            // call.
            bool accepted = ((IConfigurationPlugin)form).ShowConfigurationDialog(exchange);
            // The original exception is kept as InnerException, so the report shows what failed
            // inside the dialog.
            if (failure != null)
                throw new Exception("Failed while the dialog was shown.", failure);
            return accepted;
        }

        [Fact]
        public void ShowConfigurationDialog_WritesAnEditedLeafBackOnOk()
        {
            CmDDKGenericCfg form = new CmDDKGenericCfg();
            IConfigurationPlugin plugin = form;
            plugin.Configuration = Configuration;
            string[] shown = null;
            bool accepted = Show(form, new Exchange(), delegate
            {
                TreeView tree = Find<TreeView>(form, "trVi_ConfigList");
                TreeNode root = tree.Nodes[0];
                // Selecting the Pump node loads its leaves into the property grid as one object
                // whose properties are read through TypeDescriptor.
                tree.SelectedNode = root.Nodes[0];
                object repository = Find<PropertyGrid>(form, "prGr_NodeParameter").SelectedObject;
                PropertyDescriptorCollection parameters = TypeDescriptor.GetProperties(repository);
                // Taken while the dialog is still open: the root's child count, the first child's
                // text and the number of grid properties, expected to be 1, Pump and 1.
                shown = new[] { root.Nodes.Count.ToString(), root.Nodes[0].Text, parameters.Count.ToString() };
                // Setting the value through the property descriptor edits the object as the grid
                // would; the OK click then writes it into the XML.
                parameters["Flow"].SetValue(repository, "2.5");
                Find<Button>(form, "bu_Ok").PerformClick();
            });

            Assert.True(accepted);

            // The hidden branch (no debug mode) and the hidden leaf are not shown.
            Assert.Equal(new[] { "1", "Pump", "1" }, shown);
            // Only the Flow text differs; hidden nodes and attributes are written back exactly as
            // they were given.
            Assert.Equal(Configuration.Replace(">1.0<", ">2.5<"), plugin.Configuration);
        }

        [Fact]
        public void SendTab_PassesTheTextToTheDriverAndShowsTheReply()
        {
            CmDDKGenericCfg form = new CmDDKGenericCfg();
            IConfigurationPlugin plugin = form;
            plugin.Configuration = Configuration;
            SendReceiveExchange exchange = new SendReceiveExchange();
            string reply = null;
            bool accepted = Show(form, exchange, delegate
            {
                TabControl tabs = Find<TabControl>(form, "taCo_DriverConfig");
                // Index 1 is the send/receive tab; the delegate returns to index 0 before clicking
                // Cancel.
                tabs.SelectedIndex = 1;
                Find<RichTextBox>(form, "riTeBo_SendString").Text = "ListComPorts";
                Find<Button>(form, "bu_Send").PerformClick();
                reply = Find<RichTextBox>(form, "riTeBo_ReceiveString").Text;
                tabs.SelectedIndex = 0;
                Find<Button>(form, "bu_Cancel").PerformClick();
            });

            // Cancel yields false even though a request went to the driver.
            Assert.False(accepted);
            Assert.Equal("ListComPorts", exchange.Sent);
            Assert.Equal("Reply", reply);
        }

        [Fact]
        public void ConfigurationReport_IsTheGenericTextAfterATab()
        {
            // The report is a tab followed by fixed text, with no Configuration set.
            Assert.Equal("\tGeneric Driver Configuration", ((IConfigurationPlugin)new CmDDKGenericCfg()).ConfigurationReport);
        }
    }
}
