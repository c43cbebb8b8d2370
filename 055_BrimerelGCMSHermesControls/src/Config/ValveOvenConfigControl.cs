/*
 * Edits the valve oven part of a HermesConfig: a module check box, an events check box, two heater
 * selectors and eight valve type selectors. The constructor fills the selectors with small struct
 * items whose ToString gives the display text. SetConfig and CommitConfig move values between a
 * HermesConfig and the controls through private properties and index helpers. The module check box
 * enables the events box and heater panel and clears them when unchecked, and the events box
 * enables the valve type panel. ConfigControl reaches both methods through IConfigEditor, and also
 * commits when the Inlets or Valve Oven tab is left.
 */
using System;
using System.Linq;
using System.Data;
using System.Windows.Forms;

using Brimerel.GCMS.ExtensionMethods;
using Brimerel.GCMS.GC;
using Brimerel.GCMS.Hermes.Common;
using Brimerel.GCMS.Hermes.Controls.Properties;

namespace Brimerel.GCMS.Hermes.Controls.Config
{
    /// <summary>
    /// Control for managing valve oven
    /// </summary>
    public partial class ValveOvenConfigControl : UserControl, IConfigEditor
    {
        #region Construction

        /// <summary>
        /// Creates an instance of the ValveOvenConfigControl control
        /// </summary>
        public ValveOvenConfigControl()
        {
            InitializeComponent();

            // Each heater slot offers its own list; both lists include None, which the heater
            // setters rely on as their fallback.
            foreach (AuxHeaterType heater in AllowedHeater1)
                cboHeater1.Items.Add(new AuxHeaterItem(heater));

            foreach (AuxHeaterType heater in AllowedHeater2)
                cboHeater2.Items.Add(new AuxHeaterItem(heater));

            // Unknown is left out of every valve list, so it can never be selected; SetValveType
            // given Unknown finds no match and keeps the current selection.
            foreach (ValveType valveType in Enum.GetValues(typeof(ValveType)))
            {
                if (valveType == ValveType.Unknown)
                    continue;

                ValveTypeItem item = new ValveTypeItem(valveType);
                cboValveType1.Items.Add(item);
                cboValveType2.Items.Add(item);
                cboValveType3.Items.Add(item);
                cboValveType4.Items.Add(item);
                cboValveType5.Items.Add(item);
                cboValveType6.Items.Add(item);
                cboValveType7.Items.Add(item);
                cboValveType8.Items.Add(item);
            }

            // Built after InitializeComponent has created the boxes; index 0 maps to valve 1 and
            // index 7 to valve 8, which the index helpers and the eight-step loops depend on.
            cboValveTypes = new ComboBox[]
            {
                cboValveType1, cboValveType2, cboValveType3, cboValveType4,
                cboValveType5, cboValveType6, cboValveType7, cboValveType8
            };
        }

        #endregion
        #region Data

        /// <summary>
        /// Aux heaters allowed for heater 1
        /// </summary>
        private static readonly AuxHeaterType[] AllowedHeater1 =
            new AuxHeaterType[] { AuxHeaterType.None, AuxHeaterType.Auxheat1, AuxHeaterType.Auxheat2, AuxHeaterType.Transfer };

        /// <summary>
        /// Aux heaters allowed for heater 2
        /// </summary>
        private static readonly AuxHeaterType[] AllowedHeater2 =
            new AuxHeaterType[] { AuxHeaterType.None, AuxHeaterType.Auxheat3, AuxHeaterType.Auxheat4, AuxHeaterType.Transfer };

        /// <summary>
        /// Array of combo boxes that list valve types
        /// </summary>
        private ComboBox[] cboValveTypes;

        #endregion
        #region Properties

        private bool HasValveOvenModule
        {
            get { return chkValveOvenModule.Checked; }
            set { chkValveOvenModule.Checked = value; }
        }

        private bool HasValveOvenEvents
        {
            get { return chkValveOvenEvents.Checked; }
            set { chkValveOvenEvents.Checked = value; }
        }

        private AuxHeaterType ValveOvenHeater1
        {
            // Reading needs a selection; the setter always makes one, so SetConfig must have run
            // before CommitConfig reads this.
            get { return ((AuxHeaterItem)cboHeater1.SelectedItem).Heater; }
            set
            {
                // A heater not offered for this slot becomes None; for example Auxheat3 assigned
                // to heater 1 is not in AllowedHeater1 and ends up as None.
                if (!cboHeater1.Items.Cast<AuxHeaterItem>().Any(item => item.Heater == value))
                    value = AuxHeaterType.None;

                // A fresh item matches the listed one because struct equality compares the Heater
                // field, so the existing entry is selected.
                cboHeater1.SelectedItem = new AuxHeaterItem(value);
            }
        }

        private AuxHeaterType ValveOvenHeater2
        {
            get { return ((AuxHeaterItem)cboHeater2.SelectedItem).Heater; }
            set
            {
                // Same fallback against AllowedHeater2, so Auxheat1 assigned here becomes None.
                if (!cboHeater2.Items.Cast<AuxHeaterItem>().Any(item => item.Heater == value))
                    value = AuxHeaterType.None;

                cboHeater2.SelectedItem = new AuxHeaterItem(value);
            }
        }

        #endregion
        #region Event handlers

        private void chkValveOvenModule_CheckedChanged(object sender, EventArgs e)
        {
            bool hasValoveOvenModule = HasValveOvenModule;

            chkValveOvenEvents.Enabled = hasValoveOvenModule;
            pnlHeaters.Enabled = hasValoveOvenModule;

            // Clearing events fires its handler, which disables the valve type panel; the heater
            // resets leave None selected in both boxes.
            if (!hasValoveOvenModule)
            {
                HasValveOvenEvents = false;
                ValveOvenHeater1 = AuxHeaterType.None;
                ValveOvenHeater2 = AuxHeaterType.None;
            }
        }

        private void chkValveOvenEvents_CheckedChanged(object sender, EventArgs e)
        {
            pnlValveTypes.Enabled = HasValveOvenEvents;
        }

        #endregion
        #region Private Methods

        /// <summary>
        /// Set the the valve type ComboBox specified by index to the specified value
        /// </summary>
        /// <param name="index">Valve index [0-7]</param>
        /// <param name="valveType">Value to work with</param>
        private void SetValveType(int index, ValveType valveType)
        {
            // Indexes outside 0 to 7 are ignored rather than throwing.
            if (index < 0 || index >= 8)
                return;

            ComboBox cbo = cboValveTypes[index];
            // Linear search for the item with the wanted type; if none matches, the current
            // selection is kept.
            for (int i = 0; i < cbo.Items.Count; i++)
            {
                if (((ValveTypeItem)cbo.Items[i]).ValveType == valveType)
                {
                    cbo.SelectedIndex = i;
                    break;
                }
            }
        }

        /// <summary>
        /// Get the selected value from the valve type ComboBox specified by index 
        /// </summary>
        /// <param name="index">Valve index [0-7]</param>
        /// <returns>Valve type</returns>
        private ValveType GetValveType(int index)
        {
            // Out-of-range indexes give Unknown; in range, the box must have a selection for the
            // cast to succeed.
            if (index < 0 || index >= 8)
                return ValveType.Unknown;
            else
                return ((ValveTypeItem)cboValveTypes[index].SelectedItem).ValveType;
        }

        #endregion
        #region Interface to main app
        #region IConfigEditor

        /// <summary>
        /// Get configuration parameters from HermesConfig object and display them on the control
        /// </summary>
        /// <param name="config"></param>
        public void SetConfig(HermesConfig config)
        {
            // The module flag goes first so that, if it turns off, its handler's resets run before
            // the events flag and heaters are applied, leaving the config values in place.
            HasValveOvenModule = config.HasValveOvenModule;
            HasValveOvenEvents = config.HasValveOvenEvents;
            ValveOvenHeater1 = config.ValveOvenHeater1;
            ValveOvenHeater2 = config.ValveOvenHeater2;

            // config.ValveTypes must hold at least eight entries, one per valve box.
            for (int i = 0; i < 8; i++)
                SetValveType(i, config.ValveTypes[i]);
        }

        /// <summary>
        /// Transfer values set on control to HermesConfig object
        /// </summary>
        /// <param name="config"></param>
        public void CommitConfig(HermesConfig config)
        {
            config.HasValveOvenModule = HasValveOvenModule;
            config.HasValveOvenEvents = HasValveOvenEvents;
            config.ValveOvenHeater1 = ValveOvenHeater1;
            config.ValveOvenHeater2 = ValveOvenHeater2;

            for (int i = 0; i < 8; i++)
                config.ValveTypes[i] = GetValveType(i);
        }

        #endregion
        #endregion
        #region Utility structs

        private struct AuxHeaterItem
        {
            #region Construction

            public AuxHeaterItem(AuxHeaterType heater)
            {
                Heater = heater;
            }

            #endregion
            #region Data

            public readonly AuxHeaterType Heater;

            #endregion
            #region Overrides

            public override string ToString()
            {
                // The combo box shows each item through this ToString.
                if (Heater == AuxHeaterType.None)
                    return Resources.Config_AuxHeater_None;
                else
                    return Heater.ToStringMsg();
            }

            #endregion
        }

        private struct ValveTypeItem
        {
            #region Construction

            public ValveTypeItem(ValveType valveType)
            {
                ValveType = valveType;
            }

            #endregion
            #region Data

            public readonly ValveType ValveType;

            #endregion
            #region Overrides

            public override string ToString()
            {
                return ValveType.ToStringMsg();
            }

            #endregion
        }

        #endregion
    }
}
