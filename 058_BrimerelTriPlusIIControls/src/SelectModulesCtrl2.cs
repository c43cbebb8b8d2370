/*
 * Lets the user choose a working mode with radio buttons and shows the matching method template in
 * the embedded sampler module editor. Each mode maps to a resource string naming a template;
 * LoadTemplate loads it, copies the environment, configuration, connection flag and instrument
 * objects over from the inherited m_dataInfo, then passes the result to the editor. SetData must
 * run first: it stores the incoming data, sets the title and button visibility by TriPlus type,
 * and loads the template for the checked button. GetData reads edits back from the editor. The OK
 * button publishes a new-method event.
 */
using System;
using System.Windows.Forms;

using Brimerel.TriPlusII.DataObjects;
using Brimerel.TriPlusII.Utilities;
using Brimerel.TriPlusII.Interfaces;

namespace Brimerel.TriPlusII.Controls
{
	public partial class SelectModulesCtrl2 : MethodBaseCtrl
	{
		/// <summary>
		/// Template name for the next LoadTemplate call, set by SetData and by each radio handler
		/// just before they load.
		/// </summary>
		private string fileName = "";

		public SelectModulesCtrl2()
		{
			try
			{
				//
				// Required for Windows Form Designer support
				//
				InitializeComponent();

				this.tableLayoutPanel1.AutoScroll = true;
				// Using the designed panel size as the scroll minimum makes a smaller control show
				// scroll bars rather than squeeze the layout.
				this.tableLayoutPanel1.AutoScrollMinSize = this.tableLayoutPanel1.Size;


				Init();
			}
			catch (Exception exception)
			{
				LogUtility.LogError(exception);
			}
		}
		public override void GetData(ref TriPlusIIMethodData dataInfo)
		{
			try
			{
				// The editor writes into the control's own m_dataInfo; the caller's dataInfo is
				// replaced by a clone afterwards.
				editSamplerModuleCtrl.GetData(ref m_dataInfo);

				TriPlusIIMethodData.UpdateObjectData(m_dataInfo.MethodObjects, ref m_dataInfo);

				dataInfo = m_dataInfo.Clone() as TriPlusIIMethodData;

                // The working mode is overwritten here whichever radio button is checked.
                dataInfo.WorkingMode = eWorkingMode.LS100_1Drawer;
			}
			catch (Exception exception)
			{
				LogUtility.LogError(exception);
			}
		}
		public override void SetData(TriPlusIIMethodData dataInfo)
		{
			try
			{
				if (dataInfo != null)
				{
					//set flag for if inititalization.
					m_Init = true;

					//
					// Setup initialization data based on dataInfo. This is called when 
					// method is opened, created, of edited. We need to set this to true
					// to make sure other control do get notified of "modified" to true
					// because of what we set while setting up the UI
					//
					m_dataInfo = dataInfo;

					//
					// Setup the radio button based on working mode
					//

					// to make things simple, just if we are LS or not.
					if (m_dataInfo.Configuration.TriPlusType == eTriPlusType.TriPlus100)
					{
						// Only TriPlus100 shows the five mode buttons; other types hide them, but
						// a hidden button keeps its Checked state, so the designer's default, GC
						// liquids, still picks the template below.
						groupBoxWorkingMode.Text = ResourceUtility.GetString("SelectModulesCtrl_Title");
						this.radioButtonGCHeadspace.Visible = true;
						this.radioButtonSPME.Visible = true;
						this.radioButtonSPMEArrow.Visible = true;
						this.radioButtonGCLiquids.Visible = true;
						this.radioButtonITEX.Visible = true;
					}
					else
					{
						groupBoxWorkingMode.Text = ResourceUtility.GetString("SelectModulesCtrl_Title_LS");
						this.radioButtonGCHeadspace.Visible = false;
						this.radioButtonSPME.Visible = false;
						this.radioButtonSPMEArrow.Visible = false;
						this.radioButtonGCLiquids.Visible = false;
						this.radioButtonITEX.Visible = false;
					}

					//
					// setup UI based on method object
					//
					SetupUI(dataInfo);

					// The buttons share one group box, so at most one is checked; if none is,
					// fileName keeps its previous value.
					if (radioButtonGCLiquids.Checked)
					{
						fileName = ResourceUtility.GetString("General_Liquid");
					}
					else
						if (radioButtonGCHeadspace.Checked)
					{
						fileName = ResourceUtility.GetString("General_HS");
					}
					else
						if (radioButtonSPME.Checked)
					{
						fileName = ResourceUtility.GetString("General_SPME");
					}
					else
						if (radioButtonSPMEArrow.Checked)
					{
						fileName = ResourceUtility.GetString("General_SPMEArrow");
					}
					else
						if (radioButtonITEX.Checked)
					{
						fileName = ResourceUtility.GetString("General_ITEX");
					}

					// LoadTemplate replaces m_dataInfo, so the data passed in only contributes the
					// four fields copied there.
					LoadTemplate();
				}
			}
			catch (Exception exception)
			{
				LogUtility.LogError(exception);
			}
			finally
			{
				// Runs even when dataInfo is null or an exception was logged, so m_Init is always
				// left false.
				m_Init = false;
			}
		}

		public override bool IsModified(TriPlusIIMethodData dataInfo)
		{
			try
			{
				if (dataInfo != null)
				{
				}
			}
			catch (Exception exception)
			{
				LogUtility.LogError(exception);
			}

			return false;
		}

		public override void SetupUI(TriPlusIIMethodData dataInfo)
		{
			try
			{
			}
			catch (Exception exception)
			{
				LogUtility.LogError(exception);
			}
		}

		private void Init()
		{
			try
			{
			}
			catch (Exception exception)
			{
				LogUtility.LogError(exception);
			}
		}

		/// <summary>
		/// CheckedChanged fires for both the button losing and the button gaining the check;
		/// testing Checked means one click loads the template once.
		/// </summary>
		private void radioButtonGCLiquids_CheckedChanged(object sender, EventArgs e)
		{
			if (radioButtonGCLiquids.Checked)
			{
				fileName = ResourceUtility.GetString("General_Liquid");
				LoadTemplate();
			}

		}

		private void radioButtonGCHeadspace_CheckedChanged(object sender, EventArgs e)
		{
			if (radioButtonGCHeadspace.Checked)
			{
				fileName = ResourceUtility.GetString("General_HS");
				LoadTemplate();
			}
		}

		private void radioButtonSPME_CheckedChanged(object sender, EventArgs e)
		{
			if (radioButtonSPME.Checked)
			{
				fileName = ResourceUtility.GetString("General_SPME");
				LoadTemplate();
			}
		}

		private void radioButtonSPMEArrow_CheckedChanged(object sender, EventArgs e)
		{
			if (radioButtonSPMEArrow.Checked)
			{
				fileName = ResourceUtility.GetString("General_SPMEArrow");
				LoadTemplate();
			}
		}

		private void radioButtonITEX_CheckedChanged(object sender, EventArgs e)
		{
			if (radioButtonITEX.Checked)
			{
				fileName = ResourceUtility.GetString("General_ITEX");
				LoadTemplate();
			}
		}

		private void LoadTemplate()
		{
			TriPlusIIMethodData dataInfo = null;
			// The template arrives through the ref argument into a fresh object, which then takes
			// the current environment and connection state.
			TriPlusIIMethodData.LoadTemplate(fileName, null, ref dataInfo);

			dataInfo.AppEnvironment = m_dataInfo.AppEnvironment;
			dataInfo.Configuration = m_dataInfo.Configuration;
			dataInfo.IsConnected = m_dataInfo.IsConnected;
			dataInfo.InstrumentObjects = m_dataInfo.InstrumentObjects;

			m_dataInfo = dataInfo;

			editSamplerModuleCtrl.SetData2(m_dataInfo);
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			// Being disconnected only warns; the event below is still published.
			if (!m_dataInfo.IsConnected)
			{
				string message = ResourceUtility.GetString("TemplateCtrl_WarningMessage_Disconnected");
				MessageBox.Show(this, message, GenericUtilities.GetDeviceName(m_dataInfo.Configuration.TriPlusType), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			LogUtility.LogMessage("buttonOK_Click - InstID:" + m_dataInfo.AppEnvironment.InstID.ToString() + " ViewID:" + m_dataInfo.AppEnvironment.ViewID.ToString());
			// Prefix, InstID and ViewID are joined with no separator, so InstID 1 and ViewID 2
			// give the suffix "12".
			EventUtility.PublishEvent(this, eEventType.External,
				"EVENT_METHOD_EDITOR_NewMethod" + m_dataInfo.AppEnvironment.InstID.ToString() + m_dataInfo.AppEnvironment.ViewID.ToString(),
				m_dataInfo.WorkingMode);
		}
	}
}
