/*
 * Edits the front and back inlet settings and the hydrogen sensor flag of a HermesConfig. The
 * constructor builds two lists. The inlet list holds choices that each combine a type, subtype and
 * backflush, and the second list holds the carrier gases; both positions get identical lists.
 * SetConfig picks inlet entries through SelectMatchingInlet, which accepts combinations that are
 * not listed exactly. CommitConfig copies the selected type, subtype and backflush back as
 * separate fields. Choosing no inlet disables that position's gas and name inputs, and a key
 * filter limits what can be typed into the name boxes.
 */
#region ***    using statements   ***

using System;
using System.ComponentModel;
using System.Windows.Forms;
using Brimerel.GCMS.ExtensionMethods;
using Brimerel.GCMS.GC;
using Brimerel.GCMS.Hermes.Controls.Properties;

#endregion

namespace Brimerel.GCMS.Hermes.Controls.Config
{
	/// <summary>
	/// Control that allows editing of a Hermes configuration's inlet setup.
	/// </summary>
	public partial class InletConfigControl : UserControl, IConfigEditor
	{
		#region ***    Definitions   ***

		/// <summary>
		/// Indexes into config.Inlet: position 0 is the front inlet and 1 the back.
		/// </summary>
		private const int Front = 0;
		private const int Back = 1;

		#endregion

		#region ***    Variables   ***

		private bool m_showInletNames;

		#endregion

		#region ***    Implementation   ***

		public InletConfigControl()
		{
			this.InitializeComponent();

			// For SSL the resulting order is plain SSL, SSL with backflush, helium conserving,
			// then gas sampling valve; other types give a plain entry and, except None, a
			// backflush entry.
			foreach (InletType type in Enum.GetValues(typeof(InletType)))
			{
				// Add the inlet with no backflush
				InletTypeItem inlet = new InletTypeItem(type, InletSubtype.None, false);
				this.cboInletTypeFront.Items.Add(inlet);
				this.cboInletTypeBack.Items.Add(inlet);

				// Backflush isn't an option when there is no inlet
				if (type != InletType.None)
				{
					// Add the same inlet, but with backflush
					inlet = new InletTypeItem(type, InletSubtype.None, true);
					this.cboInletTypeFront.Items.Add(inlet);
					this.cboInletTypeBack.Items.Add(inlet);
				}

				// Add SSL subtypes if applicable
				if (type == InletType.SSL)
				{
					// Subtype entries are stored with backflush set, so a config subtype with
					// backflush false would not equal them; SelectMatchingInlet ignores backflush
					// for subtypes to cover this.
					inlet = new InletTypeItem(type, InletSubtype.SSLHeliumConserving, true);
					this.cboInletTypeFront.Items.Add(inlet);
					this.cboInletTypeBack.Items.Add(inlet);

					inlet = new InletTypeItem(type, InletSubtype.SSLGasSamplingValve, true);
					this.cboInletTypeFront.Items.Add(inlet);
					this.cboInletTypeBack.Items.Add(inlet);
				}
			}

			foreach (CarrierGasType gasType in Enum.GetValues(typeof(CarrierGasType)))
			{
				// Invalid is kept out of the lists; the CarrierGasType getters return it when
				// nothing is selected.
				if (gasType != CarrierGasType.Invalid)
				{
					CarrierGasTypeItem gasItem = new CarrierGasTypeItem(gasType);
					this.cboCarrierGasFront.Items.Add(gasItem);
					this.cboCarrierGasBack.Items.Add(gasItem);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether inlet names should be shown.
		/// </summary>
		[Category("Appearance"), DefaultValue(false)]
		public bool ShowInletNames
		{
			get { return this.m_showInletNames; }
			set
			{
				// The chained assignment gives the same value to the three Visible properties and
				// to the field, and the getter returns the field rather than reading Visible back.
				this.m_showInletNames = this.txtInletNameFront.Visible = this.txtInletNameBack.Visible = this.lblInletName.Visible = value;
			}
		}


		private InletTypeItem InletItem_Front
		{
			get { return (InletTypeItem)this.cboInletTypeFront.SelectedItem; }
			// Selection goes through SelectMatchingInlet rather than SelectedItem, so a config
			// combination without an exact list entry can still select a listed one.
			set { this.SelectMatchingInlet(this.cboInletTypeFront, value); }
		}

		private InletTypeItem InletItem_Back
		{
			get { return (InletTypeItem)this.cboInletTypeBack.SelectedItem; }
			set { this.SelectMatchingInlet(this.cboInletTypeBack, value); }
		}

		private CarrierGasType CarrierGasType_Front
		{
			get { return this.cboCarrierGasFront.SelectedItem == null ? CarrierGasType.Invalid : ((CarrierGasTypeItem)this.cboCarrierGasFront.SelectedItem).GasType; }
			// A new struct item equals the list entry with the same gas, so that entry is
			// selected; Invalid has no entry to match.
			set { this.cboCarrierGasFront.SelectedItem = new CarrierGasTypeItem(value); }
		}

		private CarrierGasType CarrierGasType_Back
		{
			get { return this.cboCarrierGasBack.SelectedItem == null ? CarrierGasType.Invalid : ((CarrierGasTypeItem)this.cboCarrierGasBack.SelectedItem).GasType; }
			set { this.cboCarrierGasBack.SelectedItem = new CarrierGasTypeItem(value); }
		}

		private string InletName_Front
		{
			get { return this.txtInletNameFront.Text; }
			set { this.txtInletNameFront.Text = value; }
		}

		private string InletName_Back
		{
			get { return this.txtInletNameBack.Text; }
			set { this.txtInletNameBack.Text = value; }
		}

		private bool HasHydrogenSensor
		{
			get { return this.chkHydrogenSensor.Checked; }
			set { this.chkHydrogenSensor.Checked = value; }
		}

		#endregion

		#region Event Handlers

		private void cboInletTypeFront_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Also runs when SetConfig changes the selection, so the enabled state follows the
			// loaded inlet type; only None disables the gas list and name box.
			bool enabled = this.InletItem_Front.InletType != InletType.None;
			this.cboCarrierGasFront.Enabled = enabled;
			this.txtInletNameFront.Enabled = enabled;
		}

		private void cboInletTypeBack_SelectedIndexChanged(object sender, EventArgs e)
		{
			bool enabled = this.InletItem_Back.InletType != InletType.None;
			this.cboCarrierGasBack.Enabled = enabled;
			this.txtInletNameBack.Enabled = enabled;
		}

		private void txtInletName_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Allows control characters such as backspace, plus letters, digits, space and
			// underscore; setting Handled drops any other key, so typing a hyphen inserts nothing.
			if (!Char.IsControl(e.KeyChar) && !Char.IsLetter(e.KeyChar) && !Char.IsNumber(e.KeyChar) &&
				e.KeyChar != ' ' && e.KeyChar != '_')
			{
				e.Handled = true;
			}
		}
		#endregion

		/// <summary>
		/// Selects the first entry matching the value's inlet type. None matches on type alone.
		/// Split/splitless must also match subtype, and backflush only when there is no subtype.
		/// PTV and cold on-column must also match backflush. When nothing matches the current
		/// selection stays unchanged.
		/// </summary>
		private void SelectMatchingInlet(ComboBox cbo, InletTypeItem value)
		{
			// foundMatch only turns true inside a type match, and the method returns at once, so a
			// match never carries over to the next entry. Example: SSL with helium conserving and
			// backflush false selects the helium-conserving entry, because the subtype alone
			// decides. SSL with no subtype and backflush true selects the second SSL entry, the
			// one with backflush.
			bool foundMatch = false;
			for (int i = 0; i < cbo.Items.Count; i++)
			{
				InletTypeItem test = (InletTypeItem) cbo.Items[i];
				if (test.InletType == value.InletType)
				{
					// A type with no case below never sets foundMatch, so this method cannot
					// select it.
					switch (test.InletType)
					{
						case InletType.None:
							foundMatch = true;
							break;
						case InletType.SSL:
							if (test.InletSubtype != value.InletSubtype)
							{
								break;
							}
							else if (test.InletSubtype == InletSubtype.None)
							{
								foundMatch = test.HasBackflush == value.HasBackflush;
							}
							else
							{
								foundMatch = true;
							}
							break;
						case InletType.PTV:
						case InletType.ColdOnColumn:
							foundMatch = test.HasBackflush == value.HasBackflush;
							break;
					}
				}

				if (foundMatch)
				{
					cbo.SelectedIndex = i;
					return;
				}
			}
		}

		#region IConfigEditor Members

		public void SetConfig(HermesConfig config)
		{
			// The change events raised by these inlet selections set which gas lists and name
			// boxes are enabled.
			this.InletItem_Front = new InletTypeItem(config.Inlet[Front]);
			this.InletItem_Back = new InletTypeItem(config.Inlet[Back]);
			this.CarrierGasType_Front = config.Inlet[Front].CarrierGasType;
			this.CarrierGasType_Back = config.Inlet[Back].CarrierGasType;
			this.InletName_Front = config.Inlet[Front].Name;
			this.InletName_Back = config.Inlet[Back].Name;
			this.HasHydrogenSensor = config.HasHydrogenSensor;
		}

		public void CommitConfig(HermesConfig config)
		{
			// The three inlet fields come from the selected entry, so both inlet lists need a
			// selection before this runs.
			config.Inlet[Front].InletType = this.InletItem_Front.InletType;
			config.Inlet[Front].InletSubtype = this.InletItem_Front.InletSubtype;
			config.Inlet[Front].HasBackflush = this.InletItem_Front.HasBackflush;
			config.Inlet[Front].CarrierGasType = this.CarrierGasType_Front;
			config.Inlet[Front].Name = this.InletName_Front;
			config.Inlet[Back].InletType = this.InletItem_Back.InletType;
			config.Inlet[Back].InletSubtype = this.InletItem_Back.InletSubtype;
			config.Inlet[Back].HasBackflush = this.InletItem_Back.HasBackflush;
			config.Inlet[Back].CarrierGasType = this.CarrierGasType_Back;
			config.Inlet[Back].Name = this.InletName_Back;
			config.HasHydrogenSensor = this.HasHydrogenSensor;
		}

		#endregion

		#region Item (inner) classes

		private struct InletTypeItem
		{
			public InletTypeItem(InletType inletType, InletSubtype inletSubtype, bool hasBackflush)
			{
				this.InletType = inletType;
				this.InletSubtype = inletSubtype;
				this.HasBackflush = hasBackflush;
			}

			public InletTypeItem(HermesConfig.InletConfig inlet)
				: this(inlet.InletType, inlet.InletSubtype, inlet.HasBackflush)
			{
			}


			public readonly InletType InletType;
			public readonly InletSubtype InletSubtype;
			public readonly bool HasBackflush;

			public override string ToString()
			{
				// Don't pluralise "None"
				if (this.InletType == InletType.None)
				{
					return Resources.Config_InletType_None;
				}

				// For SSL with a subtype, the subtype text replaces both type and backflush text,
				// even though those entries carry backflush; a subtype not handled below falls
				// through to the plain type text.
				string inletTypeString = this.InletType.ToStringMsg();
				if (this.InletType == InletType.SSL && this.InletSubtype != InletSubtype.None)
				{
					switch (this.InletSubtype)
					{
						case InletSubtype.SSLGasSamplingValve:
							return Resources.Config_InletType_SSLGasSamplingValve;
						case InletSubtype.SSLHeliumConserving:
							return Resources.Config_InletType_SSLHeliumConserving;
					}
				}
				else if (this.HasBackflush)
				{
					// The backflush resource is a format string that receives the type text as its
					// first argument.
					return String.Format(Resources.Config_InletType_WithBackflush, inletTypeString);
				}
				return inletTypeString;
			}
		}

		private struct CarrierGasTypeItem
		{
			public CarrierGasTypeItem(CarrierGasType gasType)
			{
				this.GasType = gasType;
			}


			public readonly CarrierGasType GasType;

			public override string ToString()
			{
				return this.GasType.ToStringMsg();
			}
		}
		#endregion
	}
}
