using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;


namespace Mivotor.Torrerix.DDK.IC.Common
{
    /// <summary>This helper class serves as a holder of some common useful functions.</summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public static class ConfigHelper
    {
        #region Constants

        /// <summary>
        /// Matches any character outside ASCII letters, digits and underscore. For example, "Pump
        /// 1" fails because of the space, while "Pump_1" passes.
        /// </summary>
        private static readonly Regex m_BadDeviceNameRegex = new Regex(@"[^a-zA-Z0-9_]");
        /// <summary>
        /// Any digit makes a unit invalid. For example, "mV" passes while "mV2" fails.
        /// </summary>
        private static readonly Regex m_BadUnitRegex = new Regex(@"(\d)+");

        /// <summary>
        /// Upper bound for GetDeviceNameCheckingResult. Names of 1 to this many characters pass the
        /// length check.
        /// </summary>
        private static readonly int m_MaxDeviceNameLength = CommonConstants.DeviceNameSize;

        // XML definitions
        private static readonly string m_Name = "name";
        private static readonly string m_PortNodename = @"/PortNames/Driver/Port";

        #endregion

        /// <summary>Ensures that the node value is in the valid format.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A <see cref="System.ComponentModel.CancelEventArgs">CancelEventArgs</see> that contains the event data.</param>
        /// <param name="errorProvider">The error provider.</param>
        /// <exception cref="ArgumentNullException">sender or e is null.</exception>
        public static void ValidateUnitControl(Control sender, CancelEventArgs e, ErrorProvider errorProvider)
        {
            ValidateParameters(sender, e, errorProvider);

            var value = GetText(sender);

            // An empty unit is rejected as well. This includes every non-TextBox control, because
            // GetText returns "" for those.
            if (string.IsNullOrEmpty(value) || m_BadUnitRegex.Match(value).Success)
            {
                errorProvider.SetError(sender, Properties.Resources.BadUnit);
                e.Cancel = true;
            }
        }

        /// <summary>Ensures that the device name is in the valid format.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A <see cref="System.ComponentModel.CancelEventArgs">CancelEventArgs</see> that contains the event data.</param>
        /// <param name="errorProvider">The error provider.</param>
        /// <exception cref="ArgumentNullException">sender or e is null.</exception>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "1")]
        public static void ValidateDeviceNameControl(Control sender, CancelEventArgs e, ErrorProvider errorProvider)
        {
            ValidateParameters(sender, e, errorProvider);

            // A null name cannot reach GetDeviceNameCheckingResult here, because GetText never
            // returns null.
            var value = GetDeviceNameCheckingResult(GetText(sender));

            if (!string.IsNullOrEmpty(value))
            {
                errorProvider.SetError(sender, value);
                e.Cancel = true;
            }
        }

        /// <summary>Ensures that the value is in the valid range.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A <see cref="System.ComponentModel.CancelEventArgs">CancelEventArgs</see> that contains the event data.</param>
        /// <param name="errorProvider">The error provider.</param>
        /// <returns>Numeric value if validation is successfull, otherwise 0.0.</returns>
        /// <exception cref="ArgumentNullException">sender or e is null.</exception>
        public static double ValidateNumericControl(Control sender, CancelEventArgs e, ErrorProvider errorProvider)
        {
            ValidateParameters(sender, e, errorProvider);

            // Parses with the current culture. On failure the method still returns 0.0, so callers
            // must check e.Cancel rather than the value.
            if (!double.TryParse(GetText(sender), out var value))
            {
                errorProvider.SetError(sender, Properties.Resources.BadNumericNumber);
                e.Cancel = true;
            }

            return value;
        }

        /// <summary>Ensures that the value is in the valid range.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A <see cref="System.ComponentModel.CancelEventArgs">CancelEventArgs</see> that contains the event data.</param>
        /// <param name="errorProvider">The error provider.</param>
        /// <param name="min">The the minimal allowed value.</param>
        /// <param name="max">The the maximal allowed value.</param>
        /// <exception cref="ArgumentNullException">sender or e is null.</exception>
        public static void ValidateNumericControl(Control sender, CancelEventArgs e, ErrorProvider errorProvider, double min, double max)
        {
            var value = ValidateNumericControl(sender, e, errorProvider);

            // e.Cancel already set by an earlier handler also skips the range check.
            if (e.Cancel)
            {
                // The previous validation failed, no reason to perform another one
                return;
            }

            // Both bounds are inclusive. With min 0 and max 10, both 0 and 10 are accepted.
            if (value < min || value > max)
            {
                var errorMessage = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ValueOutOfRange, min, max);
                errorProvider.SetError(sender, errorMessage);
                e.Cancel = true;
            }
        }

        /// <summary>This function fills in content of the device serial line combo box.</summary>
        /// <param name="comboBox">The combobox.</param>
        /// <param name="myDrvName">Driver name to match.</param>
        /// <param name="portNames">XML containing the list of ICS ports.</param>
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.IndexOf(System.String)")]
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "0")]
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "1")]
        public static void FillPumpFlowPortComboBox(ComboBox comboBox, string myDrvName, string portNames)
        {
            // The Tag may hold the XmlNode of the currently configured link. Its text decides
            // which port gets preselected.
            var serialLineNode = comboBox.Tag as XmlNode;
            var serialLineText = string.Empty;
            if (serialLineNode != null)
            {
                // serial line is already defined
                serialLineText = serialLineNode.InnerText;
            }

            comboBox.Items.Clear();

            // No-link item should be the first
            comboBox.Items.Add(SharedHelper.GetNoLinkString());

            // The no-link entry stays selected unless a listed port equals the current link.
            comboBox.SelectedIndex = comboBox.Items.Count - 1;

            // Enumerate ICS ports
            var doc = new XmlDocument();
            // portNames must be well-formed XML, or LoadXml throws.
            doc.LoadXml(portNames);

            var nl = doc.SelectNodes(m_PortNodename);
            foreach (XmlNode port in nl)
            {
                // Every Port and its parent Driver must carry a name attribute. The link text is
                // "driver\port".
                var drvName = port.ParentNode.Attributes.GetNamedItem(m_Name).Value;
                var portName = port.Attributes.GetNamedItem(m_Name).Value;
                var portLink = drvName + @"\" + portName;

                if (drvName.IndexOf("ICS-") >= 0)
                {
                    comboBox.Items.Add(portLink);
                    if (portLink == serialLineText)
                    {
                        comboBox.SelectedIndex = comboBox.Items.Count - 1;
                    }
                }
            }
        }

        /// <summary>
        ///     Gets the unit set (conventional or Fast Scan) for the module with the configuration.
        /// </summary>
        /// <param name="configSendReceive">The config send receive.</param>
        /// <returns>
        ///     Either <see cref="UnitSetDependentItems.UnitSetConventional" /> or
        ///     <see cref="UnitSetDependentItems.UnitSetFastScan" />.
        /// </returns>
        /// <exception cref="ArgumentNullException">configSendReceive is null.</exception>
        public static int? GetUnitSet(IConfigSendReceive configSendReceive)
        {
            if (configSendReceive == null)
            {
                throw new ArgumentNullException(nameof(configSendReceive));
            }

            int unitSet;
            var data = string.Empty;
            // Any reply that is not an integer, including an empty one, yields null rather than an
            // exception.
            configSendReceive.SendReceive("GetUnitSet", out data);
            if (int.TryParse(data, out unitSet))
            {
                return unitSet;
            }

            return null;
        }

        /// <summary>
        ///     Sets the default analog out source.
        /// </summary>
        /// <param name="configManager">The configuration manager.</param>
        /// <param name="defaultNode">The default node.</param>
        /// <param name="analogOutNode">The analog output node.</param>
        /// <param name="nodes">The nodes.</param>
        public static void SetDefaultAnalogOutSource(ConfigManager configManager, ConfigNode defaultNode, ConfigNode analogOutNode, ConfigNode[] nodes)
        {
            foreach (var node in nodes)
            {
                // Only the node equal to defaultNode is checked and all others are unchecked. If
                // defaultNode is not in nodes, every node ends up unchecked.
                configManager.SetChecked(ConfigNode.Detectors, node, analogOutNode, node == defaultNode);
            }
        }

        /// <summary>
        ///     Checks the page navigation.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="TabControlCancelEventArgs" /> instance containing the event data.</param>
        /// <param name="moduleIdle">Defines whether the module is idle.</param>
        /// <param name="caption">The message box caption.</param>
        public static void CheckPageNavigation(object sender, TabControlCancelEventArgs e, bool moduleIdle, string caption)
        {
            var tabControl = sender as TabControl;
            // Senders other than a TabControl are ignored and navigation is allowed.
            if (tabControl != null)
            {
                var tabPage = tabControl.SelectedTab;
                // Navigation is cancelled only while the first page is selected and the module is
                // busy. Other pages can always be left.
                if (tabPage != null && tabControl.TabPages.Count > 0 && tabPage == tabControl.TabPages[0] &&
                    !moduleIdle)
                {
                    MessageBox.Show(
                        CommonResources.GetResource<string>(ResourcesType.Resources, CommonResourceId.CantNavigateToOtherPages),
                        caption, MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Fills up a combo-box with items.
        /// </summary>
        /// <param name="comboBox">The combo-box.</param>
        /// <param name="items">The comma or semicolon separated combo box items.</param>
        /// <param name="selectedIndex">The selected index.</param>
        public static void FillComboBox(ComboBox comboBox, string items, int selectedIndex)
        {
            FillComboBox(comboBox, SplitStrings(items), selectedIndex);
        }

        /// <summary>
        /// Splits an input string splitting by comma or semocolon.
        /// </summary>
        /// <param name="strings">The input string.</param>
        /// <returns>The trimmed parts of the input string.</returns>
        public static string[] SplitStrings(string strings)
        {
            var delimiters = new[] { ',', ';' };
            // Empty parts are kept. For example, "a, b;;c" gives "a", "b", "", "c". A null input
            // throws from Split.
            return strings.Split(delimiters).Select(x => x.Trim()).ToArray();
        }

        /// <summary>
        /// Fills up a combo-box with items.
        /// </summary>
        /// <param name="comboBox">The combo-box.</param>
        /// <param name="items">The string array containing combo-box items.</param>
        /// <param name="selectedIndex">The selected index.</param>
        public static void FillComboBox(ComboBox comboBox, string[] items, int selectedIndex)
        {
            comboBox.Items.Clear();
            comboBox.Items.AddRange(items);
            // selectedIndex must be -1 or within the item range, or the ComboBox throws
            // ArgumentOutOfRangeException.
            comboBox.SelectedIndex = selectedIndex;
        }

        /// <summary>
        /// Checks if the device name contains only valid alphanumerical characters and does not exceed the maximal name length.
        /// </summary>
        /// <param name="deviceName">Name of the device.</param>
        /// <returns>Returns "" if valid, otherwise an error message.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="deviceName"/> is null.</exception>
        public static string GetDeviceNameCheckingResult(string deviceName)
        {
            if (deviceName == null)
            {
                throw new ArgumentNullException(nameof(deviceName));
            }

            var result = string.Empty;
            // Length is checked first, so an over-long name with bad characters reports only the
            // length error.
            if (deviceName.Length == 0 || deviceName.Length > m_MaxDeviceNameLength)
            {
                // Device name must consist of 1 to the maximal allowed number of characters
                result = Properties.Resources.InvalidModuleNameLength;
            }
            else if (m_BadDeviceNameRegex.Match(deviceName).Success)
            {
                // Device name could contain only alphanumerical characters
                result = Properties.Resources.InvalidCharactersForModuleName;
            }

            return result;
        }

        private static void ValidateParameters(Control sender, CancelEventArgs e, ErrorProvider errorProvider)
        {
            if (sender == null)
            {
                throw new ArgumentNullException(nameof(sender));
            }
            if (e == null)
            {
                throw new ArgumentNullException(nameof(e));
            }
            if (errorProvider == null)
            {
                throw new ArgumentNullException(nameof(errorProvider));
            }
        }

        private static string GetText(Control sender)
        {
            // Only TextBox text is validated. Any other control is treated as empty input.
            return sender is TextBox ? ((TextBox)sender).Text : string.Empty;
        }
    }
}
