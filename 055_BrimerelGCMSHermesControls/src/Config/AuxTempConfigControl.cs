/*
 * Edits the auxiliary temperature part of a HermesConfig: an aux control module flag, external
 * events, two aux heater selections, oven and front/back inlet cryogenics flags, and a cryogenics
 * type. SetConfig pushes config values into the controls through private properties and
 * CommitConfig reads them back out, with the inlet flags going to the Inlet entries at the Front
 * and Back indexes. The module check box enables both of its panels and, when cleared, resets the
 * dependent values; the cryo type list is enabled only while at least one cryo check box is
 * ticked. Value-typed item structs supply display text and let selections be set by equality.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Brimerel.GCMS;
using Brimerel.GCMS.ExtensionMethods;
using Brimerel.GCMS.GC;
using Brimerel.GCMS.Hermes.Controls.Properties;

namespace Brimerel.GCMS.Hermes.Controls.Config
{
    public partial class AuxTempConfigControl : UserControl, IConfigEditor
    {
        public AuxTempConfigControl()
        {
            InitializeComponent();
            // Both heater lists are filled from fixed arrays rather than the whole enum, so only
            // None, AUX2_ez and AUX1_c can be chosen.
            foreach (AuxHeaterType heater in AllowedHeater1)
            {
                cboHeater1.Items.Add(new AuxHeaterItem(heater));
            }
            foreach (AuxHeaterType heater in AllowedHeater2)
            {
                cboHeater2.Items.Add(new AuxHeaterItem(heater));
            }
            // None is left out of the cryo list; because CryogenicsTypeItem maps None to CO2, a
            // None value still finds an entry.
            foreach (CryogenicsType cryoType in Enum.GetValues(typeof(CryogenicsType)))
            {
                if (cryoType != CryogenicsType.None)
                {
                    cboCryoType.Items.Add(new CryogenicsTypeItem(cryoType));
                }
            }
        }

        private bool HasAuxControlModule
        {
            get { return chkAuxControlModule.Checked; }
            set { chkAuxControlModule.Checked = value; }
        }

        private bool HasExternalEvents
        {
            get { return chkExternalEvents.Checked; }
            set { chkExternalEvents.Checked = value; }
        }

        private AuxHeaterType AuxHeater1
        {
            get { return ((AuxHeaterItem)cboHeater1.SelectedItem).Heater; }
            // A heater that is not in this list is stored as None. For example, a config naming
            // any heater other than None, AUX2_ez or AUX1_c selects the None entry, and a later
            // commit writes None back.
            set
            {
                if (!cboHeater1.Items.Cast<AuxHeaterItem>().Any(delegate(AuxHeaterItem item)
                {
                    return item.Heater == value;
                }))
                {
                    value = AuxHeaterType.None;
                }
                cboHeater1.SelectedItem = new AuxHeaterItem(value);
            }
        }

        private AuxHeaterType AuxHeater2
        {
            get
            {
                return ((AuxHeaterItem)cboHeater2.SelectedItem).Heater;
            }
            set
            {
                if (!cboHeater2.Items.Cast<AuxHeaterItem>().Any(delegate(AuxHeaterItem item)
                {
                    return item.Heater == value;
                }))
                {
                    value = AuxHeaterType.None;
                }
                cboHeater2.SelectedItem = new AuxHeaterItem(value);
            }
        }

        private bool HasOvenCryogenics
        {
            get { return chkOvenCryo.Checked; }
            set { chkOvenCryo.Checked = value; }
        }

        private bool HasInletCryogenics_Front
        {
            get { return chkInletCryoFront.Checked; }
            set { chkInletCryoFront.Checked = value; }
        }

        private bool HasInletCryogenics_Back
        {
            get { return chkInletCryoBack.Checked; }
            set { chkInletCryoBack.Checked = value; }
        }

        private CryogenicsType CryogenicsType
        {
            get { return ((CryogenicsTypeItem)cboCryoType.SelectedItem).CryoType; }
            // Setting None selects CO2 because the item constructor swaps it, so a config loaded
            // with None is committed as CO2.
            set { cboCryoType.SelectedItem = new CryogenicsTypeItem(value); }
        }

        /// <summary>
        /// Clearing the module resets its dependent values so they are not committed for a module
        /// that is absent. Each cryo box that changes here fires chkCryo_CheckedChanged, which
        /// recomputes whether the cryo type list is enabled; the cryo type keeps its selection.
        /// </summary>
        private void chkAuxControlModule_CheckedChanged(object sender, EventArgs e)
        {
            bool val = HasAuxControlModule;
            pnlAuxControl.Enabled = val;
            pnlCyrogenics.Enabled = val;
            if (!val)
            {
                this.HasExternalEvents = false;
                this.HasOvenCryogenics = false;
                this.HasInletCryogenics_Front = false;
                this.HasInletCryogenics_Back = false;
                this.AuxHeater1 = AuxHeaterType.None;
                this.AuxHeater2 = AuxHeaterType.None;
            }
        }

        /// <summary>
        /// All three cryo check boxes share this handler, so the type list stays usable while any
        /// one of them is ticked.
        /// </summary>
        private void chkCryo_CheckedChanged(object sender, EventArgs e)
        {
            cboCryoType.Enabled = HasOvenCryogenics ||
                HasInletCryogenics_Front || HasInletCryogenics_Back;
        }

        private struct AuxHeaterItem
        {
            public readonly AuxHeaterType Heater;
            public AuxHeaterItem(AuxHeaterType heater)
            {
                this.Heater = heater;
            }

            public override string ToString()
            {
                if (this.Heater == AuxHeaterType.None)
                {
                    return Resources.Config_AuxHeater_None;
                }
                return this.Heater.ToStringMsg();
            }
        }

        private struct CryogenicsTypeItem
        {
            public readonly CryogenicsType CryoType;
            public CryogenicsTypeItem(CryogenicsType cryoType)
            {
                if (cryoType == CryogenicsType.None)
                {
                    cryoType = CryogenicsType.CO2;
                }
                this.CryoType = cryoType;
            }

            public override string ToString()
            {
                return this.CryoType.ToStringMsg();
            }
        }

        /// <summary>
        /// Indexes into config.Inlet for the front and back inlet cryogenics flags.
        /// </summary>
        const Int32 Front = 0;
        const Int32 Back = 1;

        private static readonly AuxHeaterType[] AllowedHeater1 = new AuxHeaterType[]
        {
            AuxHeaterType.None,
            AuxHeaterType.AUX2_ez,
            AuxHeaterType.AUX1_c
        };

        private static readonly AuxHeaterType[] AllowedHeater2 = new AuxHeaterType[]
        {
            AuxHeaterType.None,
            AuxHeaterType.AUX2_ez,
            AuxHeaterType.AUX1_c
        };

        /// <summary>
        /// The module flag is loaded first. If it flips to false, its handler clears the dependent
        /// controls, and the values loaded after it then replace those cleared defaults.
        /// </summary>
        public void SetConfig(HermesConfig config)
        {
            HasAuxControlModule = config.HasAuxControlModule;
            HasExternalEvents = config.HasExternalEvents;
            AuxHeater1 = config.AuxHeater1;
            AuxHeater2 = config.AuxHeater2;
            this.HasOvenCryogenics = config.HasOvenCryogenics;
            this.HasInletCryogenics_Front = config.Inlet[Front].HasCryogenics;
            this.HasInletCryogenics_Back = config.Inlet[Back].HasCryogenics;
            this.CryogenicsType = config.CryogenicsType;
        }

        /// <summary>
        /// The cryo type is committed even when every cryo box is clear and its list is disabled.
        /// </summary>
        public void CommitConfig(HermesConfig config)
        {
            config.HasAuxControlModule = this.HasAuxControlModule;
            config.HasExternalEvents = this.HasExternalEvents;
            config.AuxHeater1 = this.AuxHeater1;
            config.AuxHeater2 = this.AuxHeater2;
            config.HasOvenCryogenics = this.HasOvenCryogenics;
            config.Inlet[Front].HasCryogenics = this.HasInletCryogenics_Front;
            config.Inlet[Back].HasCryogenics = this.HasInletCryogenics_Back;
            config.CryogenicsType = this.CryogenicsType;
        }
    }
}
