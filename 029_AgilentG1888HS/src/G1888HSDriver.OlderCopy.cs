/*
 * Creates the sampler device through G1888HSDevice and forwards connect and disconnect to it,
 * using true for the error path. Loop volume, pressure unit and GC handshake are read and written
 * as named settings through Config. The advanced settings dialog saves all three, applies
 * handshake and pressure unit to a connected device at once, and accepts a new loop volume only
 * while disconnected.
 */
using System;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using CmHelpers;

namespace Agilent.G1888HS
{
	//
	// This class builds the CmDevice System and connects the
	// PropertyNodes with the methods from HSDevice class.
	//
	public class G1888HSDriver : IDriver
	{
		G1888HSDevice m_G1888;

		public IDevice Create(Mivotor.Torrerix.DDK.IDDK cmDDK, string name, IDevice parentDevice)
		{
			m_G1888 = new G1888HSDevice(this);
            // The loop volume setting is passed on as stored, without scaling.
            return m_G1888.Create(cmDDK, name, ConfigGCHandshake, ConfigPressureUnit, ConfigLoopVolume);
		}

        #region Config

        private string ConfigGCHandshake
        {
            get
            {
                return Config.GetString("GCHandshake");
            }
            set
            {
                Config.SetString("GCHandshake", value);
            }
        }

        private string ConfigPressureUnit
        {
            get
            {
                return Config.GetString("PressureUnit");
            }
            set
            {
                Config.SetString("PressureUnit", value);
            }
        }

        private double ConfigLoopVolume
        {
            get
            {
                return Config.GetDouble("LoopVolume");
            }
            set
            {
                Config.SetDouble("LoopVolume", value);
            }
        }
        #endregion

        //******************
        // ShowAdvancedSettings
        //******************
        public void ShowAdvancedSettings(Mivotor.Torrerix.UI.ICmForm owner, Mivotor.Torrerix.Symbols.IDevice device)
		{
			// The dialog opens with the current settings; nothing changes unless it closes with
			// OK.
			using (G1888HSAdvancedSettingsForm f = new G1888HSAdvancedSettingsForm(ConfigPressureUnit, ConfigGCHandshake, ConfigLoopVolume))
			{
				if (f.ShowDialog(owner) == System.Windows.Forms.DialogResult.OK)
				{
                    ConfigPressureUnit = (string)f.pressureUnit.SelectedItem;
                    ConfigGCHandshake = (string)f.gcHandshake.SelectedItem;
                    var newLoopVolume = Convert.ToDouble(f.loopVolumes.SelectedItem);
                    // A changed loop volume is saved only while disconnected, because the inject
                    // volume type is fixed when the device is created.
                    if ((ConfigLoopVolume != newLoopVolume) && (m_G1888.Connected == false))
                    {
                        ConfigLoopVolume = newLoopVolume;
                        device.AuditMessage(AuditLevel.Info, "Instrument must be restarted in order to activate the changed loop volume.");
                    }

                    // Handshake and pressure unit reach the device properties at once; the
                    // instrument receives them with its next configuration download.
                    if (m_G1888.Connected)
                    {
                        m_G1888.GCHandshake = ConfigGCHandshake;
                        m_G1888.PressureUnit = ConfigPressureUnit;
                    }
                    
					device.AuditMessage(AuditLevel.Info, "Advanced settings have been updated ...");
				}
			}
		}

        //******************
        // OnConnect
        //******************
        public bool OnConnect(CommunicationMode communicationMode, string communicationData)
		{
			return m_G1888.OnConnect(communicationMode, communicationData);
		}

		internal void ErrorDisconnect()
		{
			// true skips the shutdown commands and the thread join, which suits a caller that is
			// the worker thread itself.
			m_G1888.OnDisconnect(true);
		}

		//******************
		// OnDisconnect
		//******************
		public void OnDisconnect()
		{
			m_G1888.OnDisconnect(false);
		}
	}
}
