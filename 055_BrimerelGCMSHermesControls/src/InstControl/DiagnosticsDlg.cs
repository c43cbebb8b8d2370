/*
 * Shows instrument diagnostics in a tabbed dialog and saves the visible tab to a file. The
 * selected tab index is cast straight to the Page enum, and UpdateDisplay routes it to one of
 * three paths. UpdateDiagnostics fills listViewMain from a cached Diagnostics snapshot,
 * UpdateRunLog fills listViewRunLog, and UpdateErrors fills a label, with only one of the three
 * display controls visible at a time. The snapshot in m_diagnostics is fetched from the
 * IDiagnosticsControl on first need and again for the readings and error tabs, and a timer started
 * in OnShown keeps those live tabs refreshed. SavePage writes out whatever the visible control
 * currently shows.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text;
using Brimerel.GCMS.Data.PhysicalQuantity;
using Brimerel.GCMS.ExtensionMethods;
using Brimerel.GCMS.GC;
using Brimerel.GCMS.Hermes.Controls.Properties;
using Brimerel.GCMS.Hermes.DeviceInfo;

namespace Brimerel.GCMS.Hermes.Controls.InstControl
{
	public class DiagnosticsDlg : Form
	{
		/// <summary>
		/// Label formats indexed by inlet slot, 0 for front and 1 for back; the firmware and
		/// hardware pages fill in the inlet name, while the readings page uses the manifold label
		/// as it stands.
		/// </summary>
		private static readonly string[] InletLabelVersion = new[]
		{
			Resources.Diagnostics_InletFront_Version,
			Resources.Diagnostics_InletBack_Version
		};

		private static readonly string[] InletLabelSerialNum = new[]
		{
			Resources.Diagnostics_InletFront_SerialNum,
			Resources.Diagnostics_InletBack_SerialNum
		};

		private static readonly string[] InletLabelManifoldTemperature = new[]
		{
			Resources.Diagnostics_InletFront_ManifoldTemperature,
			Resources.Diagnostics_InletBack_ManifoldTemperature
		};

		/// <summary>
		/// Detector labels indexed by slot 0 to 3, in the order front, back, aux right, aux left;
		/// the detector loops run to 4 and rely on this length.
		/// </summary>
		private static readonly string[] DetLabelVersion = new []
		{
			Resources.Diagnostics_DetFront_Version,
			Resources.Diagnostics_DetBack_Version,
			Resources.Diagnostics_DetAuxRight_Version,
			Resources.Diagnostics_DetAuxLeft_Version
		};

		private static readonly string[] DetLabelSerialNum = new[]
		{
			Resources.Diagnostics_DetFront_SerialNum,
			Resources.Diagnostics_DetBack_SerialNum,
			Resources.Diagnostics_DetAuxRight_SerialNum,
			Resources.Diagnostics_DetAuxLeft_SerialNum
		};

		private static readonly string[] DetLabelManifoldTemperature = new[]
		{
			Resources.Diagnostics_DetFront_ManifoldTemperature,
			Resources.Diagnostics_DetBack_ManifoldTemperature,
			Resources.Diagnostics_DetAuxRight_ManifoldTemperature,
			Resources.Diagnostics_DetAuxLeft_ManifoldTemperature
		};

		/// <summary>
		/// Values must follow the tab order of tabControl, because SelectedPage casts SelectedIndex
		/// directly and SavePage indexes TabPages by the value; reordering tabs without this enum
		/// mislabels pages.
		/// </summary>
		private enum Page
		{
			Firmware,
			Hardware,
			Network,
			Readings,
			RunLog,
			Errors
		}

		/// <summary>
		/// Numbered from 1 to match SaveFileDialog.FilterIndex, which is one-based, so the filter
		/// list must keep CSV first and text second.
		/// </summary>
		private enum FileFormat
		{
			CSV = 1,
			Text
		}

		private readonly IDiagnosticsControl m_control;
		/// <summary>
		/// Last snapshot from the control, shared by all list pages; null until a fetch returns
		/// data, and set back to null if a later fetch returns null, which leaves the list empty.
		/// </summary>
		private Diagnostics m_diagnostics;

		public DiagnosticsDlg(IDiagnosticsControl control)
		{
			InitializeComponent();

			// All three displays fill the same panel, so visibility alone decides which one is
			// seen.
			listViewMain.Dock = DockStyle.Fill;
			listViewRunLog.Dock = DockStyle.Fill;
			lblAlarmCodeText.Dock = DockStyle.Fill;

			listViewMain.Visible = true;
			listViewRunLog.Visible = false;
			lblAlarmCodeText.Visible = false;

			m_control = control;
			// Read each time a pressure string is built, so setting PressureUnits later takes
			// effect on the next refresh.
			PressureUnits = PressureUnits.KPA;
		}

		public PressureUnits PressureUnits { get; set; }

		private Page SelectedPage
		{
			get { return (Page) tabControl.SelectedIndex; }
		}

		/// <summary>
		/// Fires every 5000 ms once OnShown starts it. Firmware, hardware and network tabs only
		/// redraw here while no snapshot exists yet; readings, run log and errors redraw on every
		/// tick.
		/// </summary>
		private void timer_Tick(object sender, EventArgs e)
		{
			Page page = SelectedPage;

			if (m_diagnostics == null || page == Page.Readings || page == Page.RunLog || page == Page.Errors)
			{
				UpdateDisplay();
			}
		}

		private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdateDisplay();
		}

		/// <summary>
		/// Cancels any selection as soon as it is made, so rows never stay highlighted in either
		/// list.
		/// </summary>
		private void listView_SelectedIndexChanged(object sender, EventArgs e)
		{
			var listView = sender as ListView;

			if (listView != null)
			{
				listView.SelectedIndices.Clear();
			}
		}

		private void btnSave_Click(object sender, EventArgs e)
		{
			SavePage(SelectedPage);
		}

		/// <summary>
		/// The first fetch runs synchronously on the UI thread, hence the wait cursor; the refresh
		/// timer starts only after that first load.
		/// </summary>
		protected override void OnShown(EventArgs e)
		{
			Cursor = Cursors.WaitCursor;
			UpdateDisplay();
			Cursor = Cursors.Default;
			timer.Start();

			base.OnShown(e);
		}

		/// <summary>
		/// Routes the caption help button to HelpRequested with an empty point; when a handler
		/// marks it handled, cancelling stops the form from entering its own context-help mode.
		/// </summary>
		protected override void OnHelpButtonClicked(CancelEventArgs e)
		{
			var helpEventArgs = new HelpEventArgs(Point.Empty);

			OnHelpRequested(helpEventArgs);
			e.Cancel = helpEventArgs.Handled;
		}

		private void UpdateDisplay()
		{
			switch (SelectedPage)
			{
				case Page.Firmware:
				case Page.Hardware:
				case Page.Network:
				case Page.Readings:
					UpdateDiagnostics();
					break;

				case Page.RunLog:
					UpdateRunLog();
					break;

				case Page.Errors:
					UpdateErrors();
					break;
			}
		}

		private void UpdateDiagnostics()
		{
			Page page = SelectedPage;

			// Firmware, hardware and network reuse the cached snapshot once one exists; readings
			// are refetched on every call so live values change.
			if (m_diagnostics == null || page == Page.Readings || page == Page.Errors)
			{
				m_diagnostics = m_control.GetDiagnostics();
			}

			listViewMain.Visible = true;
			listViewRunLog.Visible = false;
			lblAlarmCodeText.Visible = false;

			// BeginUpdate and EndUpdate wrap the clear and refill so the list redraws once;
			// EndUpdate still runs when the snapshot is null, leaving an empty list.
			listViewMain.BeginUpdate();
			listViewMain.Items.Clear();

			if (m_diagnostics != null)
			{
				switch (page)
				{
					case Page.Firmware:
						ShowFirmwarePage();
						break;

					case Page.Hardware:
						ShowHardwarePage();
						break;

					case Page.Network:
						ShowNetworkPage();
						break;

					case Page.Readings:
						ShowReadingsPage();
						break;
				}
			}

			listViewMain.EndUpdate();
		}

		private void UpdateRunLog()
		{
			listViewMain.Visible = false;
			listViewRunLog.Visible = true;
			lblAlarmCodeText.Visible = false;

			RunLogEntry[] entries = m_control.GetRunLog();

			listViewRunLog.BeginUpdate();
			listViewRunLog.Items.Clear();

			if (entries != null)
			{
				foreach (RunLogEntry entry in entries)
				{
					// Run time is shown in minutes with two decimals in the current culture, so 90
					// seconds gives 1.50.
					string eventName = entry.Code.ToStringMsg();
					string eventTime = entry.RunTime.TotalMinutes.ToString("F2");
					string valueOld = null;
					string valueNew = null;

					// Each known entry type sets Old and New strings; RunLogEvent carries no
					// values, so both stay null and the row gets two columns.
					if (entry is RunLogEvent)
					{
						// nothing to do
					}
					else if (entry is RunLogBoolean)
					{
						var state = (RunLogBoolean) entry;

						valueOld = state.Old.ToOnOff();
						valueNew = state.New.ToOnOff();
					}
					else if (entry is RunLogInteger)
					{
						var value = (RunLogInteger) entry;

						valueOld = value.Old.ToString();
						valueNew = value.New.ToString();
					}
					else if (entry is RunLogTemperature)
					{
						var temperature = (RunLogTemperature) entry;

						valueOld = string.Format(Resources.RunLog_Temperature, temperature.Old.Celsius);
						valueNew = string.Format(Resources.RunLog_Temperature, temperature.New.Celsius);
					}
					else if (entry is RunLogPressure)
					{
						var pressure = (RunLogPressure) entry;

						valueOld = GetRunLogPressureString(pressure.Old);
						valueNew = GetRunLogPressureString(pressure.New);
					}
					else if (entry is RunLogFlow)
					{
						var flow = (RunLogFlow) entry;

						valueOld = string.Format(Resources.RunLog_Flow, flow.Old.MilPerMinute);
						valueNew = string.Format(Resources.RunLog_Flow, flow.New.MilPerMinute);
					}
					else if (entry is RunLogTime)
					{
						var time = (RunLogTime) entry;

						valueOld = string.Format(Resources.RunLog_Time, time.Old.TotalMinutes);
						valueNew = string.Format(Resources.RunLog_Time, time.New.TotalMinutes);
					}
					else if (entry is RunLogPulseTime)
					{
						var time = (RunLogPulseTime) entry;

						valueOld = string.Format(Resources.RunLog_PulseTime, time.OldMicroseconds);
						valueNew = string.Format(Resources.RunLog_PulseTime, time.NewMicroseconds);
					}
					else if (entry is RunLogCurrent)
					{
						var current = (RunLogCurrent) entry;

						// Current is shown in nanoamps for NPD and in amps for FID; any other
						// detector type leaves both values null, so the row falls back to name and
						// time.
						switch (current.DetectorType)
						{
							case DetectorType.NPD:
								valueOld = string.Format(Resources.RunLog_CurrentNanoAmps, current.Old.NanoAmps);
								valueNew = string.Format(Resources.RunLog_CurrentNanoAmps, current.New.NanoAmps);
								break;

							case DetectorType.FID:
								valueOld = string.Format(Resources.RunLog_CurrentAmps, current.Old.Amps);
								valueNew = string.Format(Resources.RunLog_CurrentAmps, current.New.Amps);
								break;

							default:
								valueOld = null;
								valueNew = null;
								break;
						}
					}
					else if (entry is RunLogVoltage)
					{
						var voltage = (RunLogVoltage) entry;

						valueOld = string.Format(Resources.RunLog_Voltage, voltage.Old.Volts);
						valueNew = string.Format(Resources.RunLog_Voltage, voltage.New.Volts);
					}
					else
					{
						// An entry of an unrecognised type keeps null values and is named after
						// code -1 rather than its own code.
						eventName = ((RunLogCode) (-1)).ToStringMsg();
					}

					ListViewItem item;

					// Rows have two subitems when either value is missing and four otherwise, each
					// with a matching tooltip format, so saved run logs have lines of differing
					// length.
					if (valueOld == null || valueNew == null)
					{
						item = new ListViewItem(new[] {eventName, eventTime});
						item.ToolTipText = string.Format(Resources.RunLog_ToolTip1, eventName, eventTime);
					}
					else
					{
						item = new ListViewItem(new[] {eventName, eventTime, valueOld, valueNew});
						item.ToolTipText = string.Format(Resources.RunLog_ToolTip2, eventName, eventTime, valueOld, valueNew);
					}

					listViewRunLog.Items.Add(item);
				}
			}

			listViewRunLog.EndUpdate();
		}

		/// <summary>
		/// Always fetches a fresh snapshot, which also replaces the cache the list pages use; a
		/// null result shows an empty label.
		/// </summary>
		private void UpdateErrors()
		{
			m_diagnostics = m_control.GetDiagnostics();

			listViewMain.Visible = false;
			listViewRunLog.Visible = false;
			lblAlarmCodeText.Visible = true;
			lblAlarmCodeText.Text = m_diagnostics != null ? m_diagnostics.AlarmCode.ToStringMsg() : string.Empty;
		}

		/// <summary>
		/// Null or empty values are replaced by emptyValue before Trim, and the trimmed text also
		/// becomes the row tooltip.
		/// </summary>
		private void AddListItem(string name, string value, string emptyValue)
		{
			if (string.IsNullOrEmpty(value))
			{
				value = emptyValue;
			}

			value = value.Trim();

			var item = new ListViewItem(new[] {name, value});

			item.ToolTipText = value;

			listViewMain.Items.Add(item);
		}

		private void AddListItem(string name, string value)
		{
			AddListItem(name, value, Resources.Diagnostics_Unknown);
		}

		/// <summary>
		/// value must not be null because ToString is called on it directly; an empty result still
		/// becomes the unknown text.
		/// </summary>
		private void AddListItem(string name, object value)
		{
			AddListItem(name, value.ToString());
		}

		/// <summary>
		/// Formats one value in the current culture; with format {0:P1}, 0.256 becomes 25.6 with a
		/// percent sign whose spacing depends on the culture.
		/// </summary>
		private void AddListItem(string name, string format, object value)
		{
			AddListItem(name, string.Format(format, value));
		}

		/// <summary>
		/// Accepts exactly six bytes; null or any other length gives the unknown text. Each byte
		/// becomes two uppercase hex digits, so 10 prints as 0A.
		/// </summary>
		private string GetMACAddressString(byte[] mac)
		{
			if (mac == null || mac.Length != 6)
			{
				return Resources.Diagnostics_Unknown;
			}

			return string.Format("{0:X2}:{1:X2}:{2:X2}:{3:X2}:{4:X2}:{5:X2}", mac[0], mac[1], mac[2], mac[3], mac[4], mac[5]);
		}

		/// <summary>
		/// Accepts exactly four bytes, printed as decimals 0 to 255 joined by dots; null or another
		/// length gives the unknown text. Also used for the subnet mask and gateway.
		/// </summary>
		private string GetIPAddressString(byte[] address)
		{
			if (address == null || address.Length != 4)
			{
				return Resources.Diagnostics_Unknown;
			}

			return string.Format("{0}.{1}.{2}.{3}", address[0], address[1], address[2], address[3]);
		}

		/// <summary>
		/// Uses the run-log resource formats; a PressureUnits value not listed falls back to kPa.
		/// </summary>
		private string GetRunLogPressureString(Data.PhysicalQuantity.Pressure pressure)
		{
			string value;

			switch (PressureUnits)
			{
				case PressureUnits.KPA:
					value = string.Format(Resources.RunLog_Pressure_KPA, pressure.KPA);
					break;

				case PressureUnits.BAR:
					value = string.Format(Resources.RunLog_Pressure_BAR, pressure.Bar);
					break;

				case PressureUnits.PSI:
					value = string.Format(Resources.RunLog_Pressure_PSI, pressure.PSI);
					break;

				default:
					value = string.Format(Resources.RunLog_Pressure_KPA, pressure.KPA);
					break;
			}

			return value;
		}

		/// <summary>
		/// Same unit choice and kPa fallback as GetRunLogPressureString, but with the
		/// diagnostics-page formats, used for ambient pressure.
		/// </summary>
		private string GetMainPressureString(Data.PhysicalQuantity.Pressure pressure)
		{
			string value;

			switch (PressureUnits)
			{
				case PressureUnits.KPA:
					value = string.Format(Resources.Diagnostics_Pressure_KPA, pressure.KPA);
					break;

				case PressureUnits.BAR:
					value = string.Format(Resources.Diagnostics_Pressure_BAR, pressure.Bar);
					break;

				case PressureUnits.PSI:
					value = string.Format(Resources.Diagnostics_Pressure_PSI, pressure.PSI);
					break;

				default:
					value = string.Format(Resources.Diagnostics_Pressure_KPA, pressure.KPA);
					break;
			}

			return value;
		}

		/// <summary>
		/// The HMI row appears only when its version is non-empty, and the aux control, valve oven
		/// and aux carrier rows only when their Has flags are set.
		/// </summary>
		private void ShowFirmwarePage()
		{
			if (m_diagnostics == null)
			{
				return;
			}

			AddListItem(Resources.Diagnostics_MainUnit_Version, m_diagnostics.MainUnitVersion);
			AddListItem(Resources.Diagnostics_Bootloader_Version, m_diagnostics.BootloaderVersion);

			if (!string.IsNullOrEmpty(m_diagnostics.HMIVersion))
			{
				AddListItem(Resources.Diagnostics_HMI_Version, m_diagnostics.HMIVersion);
			}

			AddListItem(Resources.Diagnostics_Oven_Version, m_diagnostics.OvenVersion);

			// Slots typed None are skipped; Inlet.GetName builds the inlet name from type and
			// subtype, and it fills the front or back label's placeholder.
			for (int i = 0; i < 2; i++)
			{
				if (m_diagnostics.InletType != null && m_diagnostics.InletType[i] != (int) InletType.None)
				{
					string inletName = Inlet.GetName(m_diagnostics.InletType[i], m_diagnostics.InletSubtype[i]);
					string label = string.Format(InletLabelVersion[i], inletName);

					AddListItem(label, m_diagnostics.InletVersion[i]);
				}
			}

			// Detector slots are skipped when typed None; the detector type's message text fills
			// the label placeholder.
			for (int i = 0; i < 4; i++)
			{
				if (m_diagnostics.DetectorType != null && m_diagnostics.DetectorType[i] != DetectorType.None)
				{
					string label = string.Format(DetLabelVersion[i], m_diagnostics.DetectorType[i].ToStringMsg());

					AddListItem(label, m_diagnostics.DetectorVersion[i]);
				}
			}

			if (m_diagnostics.HasAuxControl)
			{
				AddListItem(Resources.Diagnostics_AuxControl_Version, m_diagnostics.AuxControlVersion);
			}

			if (m_diagnostics.HasValveOven)
			{
				AddListItem(Resources.Diagnostics_ValveOven_Version, m_diagnostics.ValveOvenVersion);
			}

			if (m_diagnostics.HasAuxCarrier1)
			{
				AddListItem(Resources.Diagnostics_AuxCarrier1_Version, m_diagnostics.AuxCarrier1Version);
			}

			if (m_diagnostics.HasAuxCarrier2)
			{
				AddListItem(Resources.Diagnostics_AuxCarrier2_Version, m_diagnostics.AuxCarrier2Version);
			}
		}

		private void ShowHardwarePage()
		{
			if (m_diagnostics == null)
			{
				return;
			}

			AddListItem(Resources.Diagnostics_TotalRuns, m_diagnostics.TotalRuns);

			// A year not above 2000 yields an empty string, which AddListItem turns into the
			// unknown text; other dates use the current culture's short format.
			string manufactureDate = m_diagnostics.ManufactureDate.Year > 2000
				? m_diagnostics.ManufactureDate.ToShortDateString()
				: string.Empty;

			AddListItem(Resources.Diagnostics_ManufactureDate, manufactureDate);
			AddListItem(Resources.Diagnostics_MainUnit_SerialNum, m_diagnostics.MainUnitSerialNum);
			AddListItem(Resources.Diagnostics_Electronics_SerialNum, m_diagnostics.ElectronicsSerialNum);

			if (!string.IsNullOrEmpty(m_diagnostics.HMISerialNum))
			{
				AddListItem(Resources.Diagnostics_HMI_SerialNum, m_diagnostics.HMISerialNum);
			}

			for (int i = 0; i < 2; i++)
			{
				if (m_diagnostics.InletType != null && m_diagnostics.InletType[i] != (int) InletType.None)
				{
					string inletName = Inlet.GetName(m_diagnostics.InletType[i], m_diagnostics.InletSubtype[i]);
					string label = string.Format(InletLabelSerialNum[i], inletName);

					AddListItem(label, m_diagnostics.InletSerialNum[i]);
				}
			}

			for (int i = 0; i < 4; i++)
			{
				if (m_diagnostics.DetectorType != null && m_diagnostics.DetectorType[i] != DetectorType.None)
				{
					string label = string.Format(DetLabelSerialNum[i], m_diagnostics.DetectorType[i].ToStringMsg());

					AddListItem(label, m_diagnostics.DetectorSerialNum[i]);
				}
			}

			if (m_diagnostics.HasAuxControl)
			{
				AddListItem(Resources.Diagnostics_AuxControl_SerialNum, m_diagnostics.AuxControlSerialNum);
			}

			if (m_diagnostics.HasValveOven)
			{
				AddListItem(Resources.Diagnostics_ValveOven_SerialNum, m_diagnostics.ValveOvenSerialNum);
			}

			if (m_diagnostics.HasAuxCarrier1)
			{
				AddListItem(Resources.Diagnostics_AuxCarrier1_SerialNum, m_diagnostics.AuxCarrier1SerialNum);
			}

			if (m_diagnostics.HasAuxCarrier2)
			{
				AddListItem(Resources.Diagnostics_AuxCarrier2_SerialNum, m_diagnostics.AuxCarrier2SerialNum);
			}
		}

		private void ShowNetworkPage()
		{
			if (m_diagnostics == null)
			{
				return;
			}

			// Addresses are formatted before adding, so a malformed byte array reads as unknown;
			// the TCP ports go through the object overload.
			AddListItem(Resources.Diagnostics_MACAddress, GetMACAddressString(m_diagnostics.MACAddress));
			AddListItem(Resources.Diagnostics_IPAddress, GetIPAddressString(m_diagnostics.IPAddress));
			AddListItem(Resources.Diagnostics_SubnetMaask, GetIPAddressString(m_diagnostics.IPSubnetMask));
			AddListItem(Resources.Diagnostics_IPAddress_Gateway, GetIPAddressString(m_diagnostics.GatewayIPAddress));
			AddListItem(Resources.Diagnostics_TCPPort_DataSystem, m_diagnostics.DataSystemTCPPort);
			AddListItem(Resources.Diagnostics_TCPPort_Telnet, m_diagnostics.TelnetTCPPort);
			AddListItem(Resources.Diagnostics_TCPPort_Bootloader, m_diagnostics.BootloaderTCPPort);
		}

		private void ShowReadingsPage()
		{
			if (m_diagnostics == null)
			{
				return;
			}

			AddListItem(Resources.Diagnostics_ACVoltage_Design, Resources.Diagnostics_ACVoltage, m_diagnostics.MainVoltageDesign.Volts);
			AddListItem(Resources.Diagnostics_ACVoltage_Actual, Resources.Diagnostics_ACVoltage, m_diagnostics.MainVoltageActual.Volts);
			AddListItem(Resources.Diagnostics_AtmosphericPressure, GetMainPressureString(m_diagnostics.AmbientPressure));

			AddListItem(Resources.Diagnostics_Oven_Door, m_diagnostics.OvenDoorOpen.ToString(
				Resources.Diagnostics_Oven_DoorOpen, Resources.Diagnostics_Oven_DoorClosed));

			// Power and exhaust levels are fractions shown as percentages with one decimal, so 1.0
			// reads as 100.0 percent.
			AddListItem(Resources.Diagnostics_Oven_PowerLevel, "{0:P1}", m_diagnostics.OvenPowerLevel);
			AddListItem(Resources.Diagnostics_Oven_ExhaustDoors, "{0:P1}", m_diagnostics.ExhaustOpenLevel);
			AddListItem(Resources.Diagnostics_Electronics_Temperature, Resources.Diagnostics_Temperature,
				m_diagnostics.ElectronicsTemperature.Celsius);

			for (int i = 0; i < 2; i++)
			{
				// As on the firmware and hardware pages, a missing InletType or DetectorType array
				// lists no manifold temperature.
				if (m_diagnostics.InletType != null && m_diagnostics.InletType[i] != (int) InletType.None)
				{
					// Unlike the version and serial labels, manifold labels are used without
					// inserting an inlet or detector name.
					AddListItem(InletLabelManifoldTemperature[i], Resources.Diagnostics_Temperature,
						m_diagnostics.InletManifoldTemperature[i].Celsius);
				}
			}

			for (int i = 0; i < 4; i++)
			{
				if (m_diagnostics.DetectorType != null && m_diagnostics.DetectorType[i] != DetectorType.None)
				{
					AddListItem(DetLabelManifoldTemperature[i], Resources.Diagnostics_Temperature,
						m_diagnostics.DetectorManifoldTemperature[i].Celsius);
				}
			}
		}

		/// <summary>
		/// The default file name comes from the tab caption, and the filter is reset to CSV on
		/// every save; cancelling the dialog writes nothing.
		/// </summary>
		private void SavePage(Page page)
		{
			saveFileDlg.Title = Text;
			saveFileDlg.FileName = string.Format(Resources.Diagnostics_FileNameDefault, tabControl.TabPages[(int) page].Text);
			saveFileDlg.FilterIndex = 1;

			if (saveFileDlg.ShowDialog(this) != DialogResult.OK)
			{
				return;
			}

			var format = (FileFormat) saveFileDlg.FilterIndex;

			try
			{
				var tokens = new List<string>();
				// CSV uses the current UI culture's list separator, which is a semicolon in some
				// cultures; the text format uses tabs. Fields are written without quoting.
				string delimiter = format == FileFormat.CSV ? (CultureInfo.CurrentUICulture.TextInfo.ListSeparator) : "\t";

				// The file is overwritten rather than appended and is written as UTF-8.
				using (var sw = new System.IO.StreamWriter(saveFileDlg.FileName, false, Encoding.UTF8))
				{
					// The errors tab saves only the alarm text, with no header and no trailing
					// newline.
					if (page == Page.Errors)
					{
						sw.Write(lblAlarmCodeText.Text);
					}
					else
					{
						// The first line holds the column captions, then each row gives one line
						// built from its subitems.
						ListView view = page == Page.RunLog ? listViewRunLog : listViewMain;

						tokens.Clear();

						foreach (ColumnHeader header in view.Columns)
						{
							tokens.Add(header.Text);
						}

						sw.WriteLine(string.Join(delimiter, tokens.ToArray()));

						foreach (ListViewItem item in view.Items)
						{
							tokens.Clear();

							foreach (ListViewItem.ListViewSubItem subItem in item.SubItems)
							{
								tokens.Add(subItem.Text);
							}
							
							sw.WriteLine(string.Join(delimiter, tokens.ToArray()));
						}
					}
				}
			}
			catch (Exception)
			{
				// Any failure while opening or writing the file shows this warning and leaves the
				// dialog open; the exception itself is discarded.
				MessageBox.Show(this, Resources.Diagnostics_SaveError, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		/// <summary>
		/// Disposing the container also disposes the timer created with it, so the timer stops
		/// along with the form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			var componentResources = new ComponentResourceManager(typeof(DiagnosticsDlg));
			tabControl = new TabControl();
			tabPage1 = new TabPage();
			tabPage2 = new TabPage();
			tabPage3 = new TabPage();
			tabPage4 = new TabPage();
			tabPage5 = new TabPage();
			tabPage6 = new TabPage();
			listViewMain = new ListView();
			timer = new Timer(components);
			listViewRunLog = new ListView();
			columnHeader3 = new ColumnHeader();
			columnHeader4 = new ColumnHeader();
			btnSave = new Button();
			saveFileDlg = new SaveFileDialog();
			btnClose = new Button();
			lblAlarmCodeText = new Label();
			pnlDisplays = new Panel();
			var colItem = new ColumnHeader();
			var colValue = new ColumnHeader();
			var columnHeader1 = new ColumnHeader();
			var columnHeader2 = new ColumnHeader();
			tabControl.SuspendLayout();
			pnlDisplays.SuspendLayout();
			SuspendLayout();
			// 
			// colItem
			// 
			componentResources.ApplyResources(colItem, "colItem");
			// 
			// colValue
			// 
			componentResources.ApplyResources(colValue, "colValue");
			// 
			// columnHeader1
			// 
			componentResources.ApplyResources(columnHeader1, "columnHeader1");
			// 
			// columnHeader2
			// 
			componentResources.ApplyResources(columnHeader2, "columnHeader2");
			// 
			// tabControl
			// 
			componentResources.ApplyResources(tabControl, "tabControl");
			tabControl.Controls.Add(tabPage1);
			tabControl.Controls.Add(tabPage2);
			tabControl.Controls.Add(tabPage3);
			tabControl.Controls.Add(tabPage4);
			tabControl.Controls.Add(tabPage5);
			tabControl.Controls.Add(tabPage6);
			tabControl.Multiline = true;
			tabControl.Name = "tabControl";
			tabControl.SelectedIndex = 0;
			tabControl.SizeMode = TabSizeMode.Fixed;
			tabControl.TabStop = false;
			tabControl.SelectedIndexChanged += tabControl_SelectedIndexChanged;
			// 
			// tabPage1
			// 
			componentResources.ApplyResources(tabPage1, "tabPage1");
			tabPage1.Name = "tabPage1";
			// 
			// tabPage2
			// 
			componentResources.ApplyResources(tabPage2, "tabPage2");
			tabPage2.Name = "tabPage2";
			// 
			// tabPage3
			// 
			componentResources.ApplyResources(tabPage3, "tabPage3");
			tabPage3.Name = "tabPage3";
			// 
			// tabPage4
			// 
			componentResources.ApplyResources(tabPage4, "tabPage4");
			tabPage4.Name = "tabPage4";
			// 
			// tabPage5
			// 
			componentResources.ApplyResources(tabPage5, "tabPage5");
			tabPage5.Name = "tabPage5";
			// 
			// tabPage6
			// 
			componentResources.ApplyResources(tabPage6, "tabPage6");
			tabPage6.Name = "tabPage6";
			// 
			// listViewMain
			// 
			componentResources.ApplyResources(listViewMain, "listViewMain");
			listViewMain.Columns.AddRange(new[] { colItem, colValue });
			listViewMain.FullRowSelect = true;
			listViewMain.GridLines = true;
			listViewMain.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			listViewMain.MultiSelect = false;
			listViewMain.Name = "listViewMain";
			listViewMain.UseCompatibleStateImageBehavior = false;
			listViewMain.View = View.Details;
			listViewMain.SelectedIndexChanged += listView_SelectedIndexChanged;
			// 
			// timer
			// 
			timer.Interval = 5000;
			timer.Tick += timer_Tick;
			// 
			// listViewRunLog
			// 
			componentResources.ApplyResources(listViewRunLog, "listViewRunLog");
			listViewRunLog.Columns.AddRange(new[] { columnHeader1, columnHeader2, columnHeader3, columnHeader4 });
			listViewRunLog.FullRowSelect = true;
			listViewRunLog.GridLines = true;
			listViewRunLog.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			listViewRunLog.MultiSelect = false;
			listViewRunLog.Name = "listViewRunLog";
			listViewRunLog.ShowItemToolTips = true;
			listViewRunLog.UseCompatibleStateImageBehavior = false;
			listViewRunLog.View = View.Details;
			listViewRunLog.SelectedIndexChanged += listView_SelectedIndexChanged;
			// 
			// columnHeader3
			// 
			componentResources.ApplyResources(columnHeader3, "columnHeader3");
			// 
			// columnHeader4
			// 
			componentResources.ApplyResources(columnHeader4, "columnHeader4");
			// 
			// btnSave
			// 
			componentResources.ApplyResources(btnSave, "btnSave");
			btnSave.Name = "btnSave";
			btnSave.Click += btnSave_Click;
			// 
			// saveFileDlg
			// 
			saveFileDlg.DefaultExt = "csv";
			componentResources.ApplyResources(saveFileDlg, "saveFileDlg");
			// 
			// btnClose
			// 
			componentResources.ApplyResources(btnClose, "btnClose");
			btnClose.DialogResult = DialogResult.Cancel;
			btnClose.Name = "btnClose";
			// 
			// lblAlarmCodeText
			// 
			lblAlarmCodeText.BackColor = SystemColors.Window;
			lblAlarmCodeText.BorderStyle = BorderStyle.FixedSingle;
			componentResources.ApplyResources(lblAlarmCodeText, "lblAlarmCodeText");
			lblAlarmCodeText.Name = "lblAlarmCodeText";
			// 
			// pnlDisplays
			// 
			pnlDisplays.Controls.Add(listViewMain);
			pnlDisplays.Controls.Add(lblAlarmCodeText);
			pnlDisplays.Controls.Add(listViewRunLog);
			componentResources.ApplyResources(pnlDisplays, "pnlDisplays");
			pnlDisplays.Name = "pnlDisplays";
			// 
			// DiagnosticsDlg
			// 
			componentResources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = btnClose;
			Controls.Add(pnlDisplays);
			Controls.Add(btnClose);
			Controls.Add(btnSave);
			Controls.Add(tabControl);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "DiagnosticsDlg";
			ShowInTaskbar = false;
			tabControl.ResumeLayout(false);
			pnlDisplays.ResumeLayout(false);
			ResumeLayout(false);
		}

		#endregion

		/// <summary>
		/// Owns components such as the timer and is released in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.TabPage tabPage3;
		private System.Windows.Forms.TabPage tabPage4;
		private System.Windows.Forms.TabPage tabPage5;
		private System.Windows.Forms.ListView listViewMain;
		/// <summary>
		/// Refresh timer, set to 5000 ms and started in OnShown.
		/// </summary>
		private System.Windows.Forms.Timer timer;
		private System.Windows.Forms.TabPage tabPage6;
		private System.Windows.Forms.ListView listViewRunLog;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.SaveFileDialog saveFileDlg;
		private System.Windows.Forms.Button btnClose;
		/// <summary>
		/// Shows the alarm code text on the errors tab and is also the source of that tab's saved
		/// file.
		/// </summary>
		private System.Windows.Forms.Label lblAlarmCodeText;
		/// <summary>
		/// Parent of listViewMain, listViewRunLog and the alarm label, which the constructor docks
		/// to fill it.
		/// </summary>
		private System.Windows.Forms.Panel pnlDisplays;
	}
}
