/*
 * Edits the auxiliary carrier part of a HermesConfig through two module check boxes and six
 * gas-type drop-downs, three in each module panel. SetConfig copies config values into the
 * controls through private properties, and CommitConfig reads them back through the same
 * properties. Module 1 gates module 2: clearing module 1 disables and unchecks module 2, and each
 * module check box enables or disables its own panel of gas lists. The lists hold
 * CarrierGasTypeItem wrappers, which supply the display text and compare by value when a selection
 * is set.
 */
using System;
using System.Windows.Forms;
using Brimerel.GCMS;
using Brimerel.GCMS.ExtensionMethods;
using Brimerel.GCMS.GC;

namespace Brimerel.GCMS.Hermes.Controls.Config
{
    public partial class AuxCarrierConfigControl : UserControl, IConfigEditor
    {
        public AuxCarrierConfigControl()
        {
            InitializeComponent();
            // Each gas type except the -1 value is offered; -1 never appears in any list, so
            // setting a slot to it leaves nothing selected and the getter then returns -1.
            foreach (CarrierGasType gasType in Enum.GetValues(typeof(CarrierGasType)))
            {
                if (gasType == (CarrierGasType)(-1))
                {
                    continue;
                }
                // As a struct, the item is boxed separately into each of the six lists, so no two
                // lists share an object.
                CarrierGasTypeItem item = new CarrierGasTypeItem(gasType);
                cboCarrierGas1.Items.Add(item);
                cboCarrierGas2.Items.Add(item);
                cboCarrierGas3.Items.Add(item);
                cboCarrierGas4.Items.Add(item);
                cboCarrierGas5.Items.Add(item);
                cboCarrierGas6.Items.Add(item);
            }
        }

        private bool HasAuxCarrierModule1
        {
            get { return chkAuxCarrierModule1.Checked; }
            set { chkAuxCarrierModule1.Checked = value; }
        }

        private bool HasAuxCarrierModule2
        {
            get { return chkAuxCarrierModule2.Checked; }
            set { chkAuxCarrierModule2.Checked = value; }
        }

        private CarrierGasType AuxCarrier1
        {
            // Returns the -1 value if nothing is selected, so an unset slot is committed as -1.
            get { return cboCarrierGas1.SelectedItem == null ? (CarrierGasType)(-1) : ((CarrierGasTypeItem)cboCarrierGas1.SelectedItem).GasType; }
            // Selects by equality: the new wrapper matches the list entry holding the same gas
            // type because struct Equals compares fields.
            set { cboCarrierGas1.SelectedItem = new CarrierGasTypeItem(value); }
        }

        private CarrierGasType AuxCarrier2
        {
            get { return cboCarrierGas2.SelectedItem == null ? (CarrierGasType)(-1) : ((CarrierGasTypeItem)cboCarrierGas2.SelectedItem).GasType; }
            set { cboCarrierGas2.SelectedItem = new CarrierGasTypeItem(value); }
        }

        private CarrierGasType AuxCarrier3
        {
            get { return cboCarrierGas3.SelectedItem == null ? (CarrierGasType)(-1) : ((CarrierGasTypeItem)cboCarrierGas3.SelectedItem).GasType; }
            set { cboCarrierGas3.SelectedItem = new CarrierGasTypeItem(value); }
        }

        private CarrierGasType AuxCarrier4
        {
            get { return cboCarrierGas4.SelectedItem == null ? (CarrierGasType)(-1) : ((CarrierGasTypeItem)cboCarrierGas4.SelectedItem).GasType; }
            set { cboCarrierGas4.SelectedItem = new CarrierGasTypeItem(value); }
        }

        private CarrierGasType AuxCarrier5
        {
            get { return cboCarrierGas5.SelectedItem == null ? (CarrierGasType)(-1) : ((CarrierGasTypeItem)cboCarrierGas5.SelectedItem).GasType; }
            set { cboCarrierGas5.SelectedItem = new CarrierGasTypeItem(value); }
        }

        private CarrierGasType AuxCarrier6
        {
            get { return cboCarrierGas6.SelectedItem == null ? (CarrierGasType)(-1) : ((CarrierGasTypeItem)cboCarrierGas6.SelectedItem).GasType; }
            set { cboCarrierGas6.SelectedItem = new CarrierGasTypeItem(value); }
        }

        /// <summary>
        /// Module 2 cannot be checked without module 1. Unchecking module 1 also unchecks module 2;
        /// if module 2 was checked, its own handler then runs and disables panel 2.
        /// </summary>
        private void chkAuxCarrierModule1_CheckedChanged(object sender, EventArgs e)
        {
            bool enabled = chkAuxCarrierModule1.Checked;
            pnlCarriers1.Enabled = enabled;
            chkAuxCarrierModule2.Enabled = enabled;
            if (!enabled)
            {
                chkAuxCarrierModule2.Checked = false;
            }
        }

        private void chkAuxCarrierModule2_CheckedChanged(object sender, EventArgs e)
        {
            pnlCarriers2.Enabled = chkAuxCarrierModule2.Checked;
        }

        /// <summary>
        /// Module 1 is loaded before module 2 so that its handler's forced uncheck of module 2 runs
        /// first and the stored module 2 value is what remains. Neither handler clears gas
        /// selections, so the gas types load whatever the module flags are.
        /// </summary>
        public void SetConfig(HermesConfig config)
        {
            this.HasAuxCarrierModule1 = config.HasAuxCarrierModule1;
            this.HasAuxCarrierModule2 = config.HasAuxCarrierModule2;
            this.AuxCarrier1 = config.AuxCarrierGasType1;
            this.AuxCarrier2 = config.AuxCarrierGasType2;
            this.AuxCarrier3 = config.AuxCarrierGasType3;
            this.AuxCarrier4 = config.AuxCarrierGasType4;
            this.AuxCarrier5 = config.AuxCarrierGasType5;
            this.AuxCarrier6 = config.AuxCarrierGasType6;
        }

        /// <summary>
        /// Selections are read even from disabled panels, so a gas chosen for an unchecked module
        /// is still committed.
        /// </summary>
        public void CommitConfig(HermesConfig config)
        {
            config.HasAuxCarrierModule1 = HasAuxCarrierModule1;
            config.HasAuxCarrierModule2 = HasAuxCarrierModule2;
            config.AuxCarrierGasType1 = this.AuxCarrier1;
            config.AuxCarrierGasType2 = this.AuxCarrier2;
            config.AuxCarrierGasType3 = this.AuxCarrier3;
            config.AuxCarrierGasType4 = this.AuxCarrier4;
            config.AuxCarrierGasType5 = this.AuxCarrier5;
            config.AuxCarrierGasType6 = this.AuxCarrier6;
        }

        /// <summary>
        /// Wraps a gas type for the combo boxes; with no DisplayMember set, each list shows
        /// ToString, which gives the gas type's message text.
        /// </summary>
        private struct CarrierGasTypeItem
        {
            public readonly CarrierGasType GasType;
            public CarrierGasTypeItem(CarrierGasType gasType)
            {
                this.GasType = gasType;
            }
            public override string ToString()
            {
                return GasType.ToStringMsg();
            }
        }
    }
}
