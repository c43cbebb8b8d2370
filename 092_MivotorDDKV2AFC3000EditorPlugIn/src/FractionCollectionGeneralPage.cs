/*
 * Edits fraction collection settings for an instrument method: each combo box and the check box is
 * bound to a method symbol through its SymbolPath (CollectMode, MovementMode, Rack1–Rack6,
 * MoveToRinsePosOnSeqEnd). A change to a rack combo goes to comboboxRack_SelectedIndexChanged and
 * then to CheckComboBoxRack. That method walks from the changed slot to slot 6 and compares each
 * rack with its neighbours using RacksAreCompatible and
 * CompatibleRackCanBeSpecifiedInNextPosition. It sets or clears constraint errors and enables or
 * disables the later slots. m_ValidationModeOn is shared state: on page enter in construction
 * mode, any empty rack switches validation off and shows a warning balloon, and it turns back on
 * only once all six racks have text. Initialize must run to attach the page events; when the
 * wizard finishes, a Valve step set to "Drain" is placed first in the equilibration stage unless
 * one already exists.
 */
namespace Mivotor.DDK.V2.AFC3000.EditorPlugIn
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using System.Windows.Forms;

	using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
	using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
	using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
	using Mivotor.Torrerix.DDK.V2.Symbols.Client;
	using Mivotor.DDK.V2.FractionCollection.Components;

	/// <summary>
	/// General page of the fraction collection plug-in: collect mode, movement mode,
	/// rinse position behavior and rack configuration.
	/// </summary>
	/// <filetype>Source File</filetype>
	public class FractionCollectionGeneralPage : UserControl, IInitPage
	{
		#region Fields

		/// <summary>
		/// Rack type names as they appear in the rack combo boxes' Text; every compatibility rule
		/// compares against these strings exactly.
		/// </summary>
		private const string RackNotUsed = "NotUsed";
		private const string RackBottle = "Bottle";
		private const string Rack10PosWps = "10Pos_WPS";
		private const string Rack21Pos = "21Pos";
		private const string Rack22PosWps = "22Pos_WPS";
		private const string Rack24Pos = "24Pos";
		private const string Rack36PosFoxy = "36Pos_Foxy";
		private const string Rack40Pos = "40Pos";
		private const string Rack40PosWps = "40Pos_WPS";
		private const string Rack60Pos = "60Pos";
		private const string Rack60PosFoxy = "60Pos_Foxy";
		private const string Rack72PosFoxy = "72Pos_Foxy";
		private const string Rack90Pos = "90Pos";
		private const string Rack96Pos = "96Pos";
		private const string Rack96PosFoxy = "96Pos_Foxy";
		/// <summary>
		/// The collect mode and movement mode texts whose combination Component_PageValidationEvent
		/// rejects.
		/// </summary>
		private const string SawVerticalCollectMode = "SawVertical";
		private const string ContinueMovementMode = "Continue";

		/// <summary>
		/// Balloon timing; AutoPopDelay is also passed as the display duration to the explicit Show
		/// call on page enter.
		/// </summary>
		private const int ToolTipAutoPopDelayMilliSec = 5000;
		private const int ToolTipInitialDelayMilliSec = 500;
		private const int ToolTipReshowDelayMilliSec = 500;

		private IPage m_Page;
		private IEditMethod m_EditMethod;
		/// <summary>
		/// When false, rack changes skip the compatibility rules and only watch for every rack
		/// getting a value.
		/// </summary>
		private bool m_ValidationModeOn = true;

		/// <summary>
		/// One balloon tooltip shared by all six rack combos; setting a combo's tooltip text to
		/// empty removes the hover warning for that combo.
		/// </summary>
		private readonly ToolTip m_ToolTip;

		/// <summary>
		/// May be null; the page then counts as always enabled and no mode-change handler is
		/// attached.
		/// </summary>
		private FractionCollectionContext m_FractionCollectionContext;

		private System.ComponentModel.IContainer components = null;
		private Label labelCollectMode;
		private PropertyStepComboBox comboboxCollectMode;
		private PropertyRangeLabel rangelabelCollectMode;
		private Label labelMovementMode;
		private PropertyStepComboBox comboboxMovementMode;
		private PropertyRangeLabel rangelabelMovementMode;
		private PropertyStepComboBox comboboxRack1;
		private PropertyStepComboBox comboboxRack2;
		private PropertyStepComboBox comboboxRack3;
		private PropertyStepComboBox comboboxRack4;
		private PropertyStepComboBox comboboxRack5;
		private PropertyStepComboBox comboboxRack6;
		private Label labelRack1;
		private Label labelRack2;
		private Label labelRack3;
		private Label labelRack4;
		private Label labelRack5;
		private Label labelRack6;
		private PropertyStepCheckBox checkAutoMoveToRinsePos;
		#endregion

		public FractionCollectionGeneralPage(FractionCollectionContext fractionCollectionContext)
		{
			this.InitializeComponent();

			m_ToolTip = new ToolTip();
			m_ToolTip.ToolTipTitle = Mivotor.DDK.V2.AFC3000.EditorPlugIn.Properties.Resources.Rack_undefined_title;
			m_ToolTip.ToolTipIcon = ToolTipIcon.Warning;
			m_ToolTip.IsBalloon = true;
			m_ToolTip.AutoPopDelay = ToolTipAutoPopDelayMilliSec;
			m_ToolTip.InitialDelay = ToolTipInitialDelayMilliSec;
			m_ToolTip.ReshowDelay = ToolTipReshowDelayMilliSec;
			// Hides the balloon when the pointer leaves a rack combo, so an explicitly shown
			// warning does not linger.
			comboboxRack1.MouseLeave += this.comboboxRack_MouseLeave;
			comboboxRack2.MouseLeave += this.comboboxRack_MouseLeave;
			comboboxRack3.MouseLeave += this.comboboxRack_MouseLeave;
			comboboxRack4.MouseLeave += this.comboboxRack_MouseLeave;
			comboboxRack5.MouseLeave += this.comboboxRack_MouseLeave;
			comboboxRack6.MouseLeave += this.comboboxRack_MouseLeave;

			m_FractionCollectionContext = fractionCollectionContext;
		}

		/// <inheritdoc />
		public void Initialize(IPage page, IEditMethod editMethod)
		{
			m_EditMethod = editMethod;
			m_Page = page;

			(page as IPageHelpSupport).TopicId = Mivotor.Torrerix.Help.HelpTopicId.AFC3000_BasicModeOverview;

			// These handlers use m_Page, so Initialize must run before the page is entered,
			// validated or the wizard finishes.
			m_Page.Component.PageEnterEvent += this.Component_PageEnterEvent;
			m_Page.Component.PageValidationEvent += this.Component_PageValidationEvent;
			m_Page.Component.WizardFinishEvent += this.Component_OnWizardFinished;

			if (m_FractionCollectionContext != null)
			{
				m_FractionCollectionContext.FractionCollectionModeChanged += this.FractionCollectionContext_FractionCollectionModeChanged;
			}
		}

		/// <summary>
		/// Racks in this group may be combined with each other in neighbouring slots.
		/// </summary>
		private static bool RackIsFrom21Pos24Pos40Pos60Pos90PosGroup(string rack)
		{
			return (rack == Rack21Pos ||
					rack == Rack24Pos ||
					rack == Rack40Pos ||
					rack == Rack60Pos ||
					rack == Rack90Pos);
		}

		/// <summary>
		/// Racks in this WPS group may be combined with each other in neighbouring slots.
		/// </summary>
		private static bool RackIsFrom10PosWps22PosWps40PosWpsGroup(string rack)
		{
			return (rack == Rack10PosWps ||
					rack == Rack22PosWps ||
					rack == Rack40PosWps);
		}

		/// <summary>
		/// Decides whether the slot after the 1-based currentPosition may hold a rack, from how
		/// many slots the current type allows. For example, 96Pos allows 4: in slot 3 the check is
		/// 3 &lt; 4, so slot 4 stays open; in slot 4 it is 4 &lt; 4, so it does not. Unknown types
		/// keep the default of 2.
		/// </summary>
		private static bool CompatibleRackCanBeSpecifiedInNextPosition(string currentRackType, int currentPosition)
		{
			int maxNumSupportedInstance = 2;

			switch (currentRackType)
			{
				// A limit of 1 with positions starting at 1 always gives false, so the following
				// slot is disabled.
				case RackNotUsed:
				case Rack36PosFoxy:
				case Rack60PosFoxy:
				case Rack72PosFoxy:
					{
						maxNumSupportedInstance = 1;
						break;
					}

				case Rack96PosFoxy:
				case Rack21Pos:
				case Rack24Pos:
				case Rack40Pos:
				case Rack60Pos:
				case Rack90Pos:
					{
						maxNumSupportedInstance = 2;
						break;
					}

				case Rack96Pos:
				case Rack10PosWps:
				case Rack22PosWps:
				case Rack40PosWps:
					{
						maxNumSupportedInstance = 4;
						break;
					}

				case RackBottle:
					{
						maxNumSupportedInstance = 6;
						break;
					}

				default:
					break;
			}

			return currentPosition < maxNumSupportedInstance;
		}

		/// <summary>
		/// Rules are chosen by rackA only, so the check is not symmetric. For example, Bottle then
		/// NotUsed fails, while 36Pos_Foxy then NotUsed passes. The single-slot Foxy types fail
		/// with an empty errorMessage; the message is empty whenever the result is true.
		/// </summary>
		private static bool RacksAreCompatible(string rackA, string rackB, out string errorMessage)
		{
			bool racksAreCompatible = true;
			errorMessage = string.Empty;

			switch (rackA)
			{
				case RackNotUsed:
					{
						if (rackB == RackBottle)
						{
							racksAreCompatible = false;
							errorMessage = Mivotor.DDK.V2.AFC3000.EditorPlugIn.Properties.Resources.Rack_combination_error_bottle;
						}

						break;
					}

				case Rack36PosFoxy:
					{
						// Incompatible with everything except not used
						if (rackB != RackNotUsed)
						{
							racksAreCompatible = false;
						}

						break;
					}

				case Rack60PosFoxy:
					{
						// Incompatible with everything except not used
						if (rackB != RackNotUsed)
						{
							racksAreCompatible = false;
						}

						break;
					}

				case Rack72PosFoxy:
					{
						// Incompatible with everything except not used
						if (rackB != RackNotUsed)
						{
							racksAreCompatible = false;
						}

						break;
					}

				case Rack96PosFoxy:
					{
						// Incompatible with everything except not used or itself
						if (rackB != RackNotUsed && rackB != Rack96PosFoxy)
						{
							racksAreCompatible = false;
							errorMessage = Mivotor.DDK.V2.AFC3000.EditorPlugIn.Properties.Resources.Rack_combination_error_96PosFoxy;
						}

						break;
					}

				case Rack96Pos:
					{
						// Incompatible with everything except not used or itself
						if (rackB != RackNotUsed && rackB != Rack96Pos)
						{
							racksAreCompatible = false;
							errorMessage = Mivotor.DDK.V2.AFC3000.EditorPlugIn.Properties.Resources.Rack_combination_error_96Pos;
						}

						break;
					}

				case Rack21Pos:
				case Rack24Pos:
				case Rack40Pos:
				case Rack60Pos:
				case Rack90Pos:
					{
						// Incompatible with everything except not used or the same group
						if (rackB != RackNotUsed && !RackIsFrom21Pos24Pos40Pos60Pos90PosGroup(rackB))
						{
							racksAreCompatible = false;
							errorMessage = Mivotor.DDK.V2.AFC3000.EditorPlugIn.Properties.Resources.Rack_combination_error_21Pos_24Pos_40Pos_60Pos_90PosGroup;
						}

						break;
					}

				case Rack10PosWps:
				case Rack22PosWps:
				case Rack40PosWps:
					{
						// Incompatible with everything except not used or the same group
						if (rackB != RackNotUsed && !RackIsFrom10PosWps22PosWps40PosWpsGroup(rackB))
						{
							racksAreCompatible = false;
							errorMessage = Mivotor.DDK.V2.AFC3000.EditorPlugIn.Properties.Resources.Rack_combination_error_10PosWPS_22PosWPS_40PosWPSGroup;
						}

						break;
					}

				case RackBottle:
					{
						// Incompatible with everything except Bottle
						if (rackB != RackBottle)
						{
							racksAreCompatible = false;
							errorMessage = Mivotor.DDK.V2.AFC3000.EditorPlugIn.Properties.Resources.Rack_combination_error_bottle;
						}

						break;
					}

				case null:
				default:
					{
						// An empty or unknown rack is treated as compatible.
						return true;
					}
			}

			return racksAreCompatible;
		}

		/// <summary>
		/// The loop starts at array index currentPosition, which is the next 1-based slot. For
		/// example, position 2 disables racks 3–6; the current slot keeps its state.
		/// </summary>
		private void DisableComboBoxesAfterCurrentPosition(int currentPosition)
		{
			var racks = new[] { this.comboboxRack1, this.comboboxRack2, this.comboboxRack3, this.comboboxRack4, this.comboboxRack5, this.comboboxRack6 };

			// All subsequent racks should be disabled
			for (int indexToDisable = currentPosition; indexToDisable < racks.Length; indexToDisable++)
			{
				racks[indexToDisable].Enabled = false;
			}
		}

		/// <summary>
		/// Position 1 has no previous combo and position 6 has no next; a position outside 1–6
		/// would index out of range, so callers keep to that range.
		/// </summary>
		private void GetPrevCurrentNextComboBoxes(
			int currentPosition,
			out PropertyStepComboBox previousComboBox,
			out PropertyStepComboBox currentComboBox,
			out PropertyStepComboBox nextComboBox)
		{
			var racks = new[] { this.comboboxRack1, this.comboboxRack2, this.comboboxRack3, this.comboboxRack4, this.comboboxRack5, this.comboboxRack6 };

			previousComboBox = (currentPosition > 1) ? racks[currentPosition - 2] : null;
			currentComboBox = racks[currentPosition - 1];
			nextComboBox = (currentPosition < racks.Length) ? racks[currentPosition] : null;
		}

		/// <summary>Checks the rack at the given position and all racks after it.</summary>
		/// <param name="currentPosition">The current rack position, must be 1-6</param>
		/// <param name="changeInvalidNextCombo">
		/// Occasionally, we call CheckComboBoxRack recursively, and to avoid
		/// infinite loop, changeInvalidNextCombo is passed as false.
		/// </param>
		private void CheckComboBoxRack(int currentPosition, bool changeInvalidNextCombo = true)
		{
			// While validation is off, no rule is applied and nothing is enabled or disabled.
			if (!m_ValidationModeOn)
			{
				return;
			}

			// This guard also ends the recursion at position 7. It ignores the 0 that
			// GetComboBoxIndex returns for an unknown control.
			if (currentPosition >= 1 && currentPosition <= 6)
			{
				// Redraw stays suspended while combo texts and enabled states change, including
				// during the nested calls for later slots.
				using (new RedrawSuspend(this))
				{
					PropertyStepComboBox previousComboBox;
					PropertyStepComboBox currentComboBox;
					PropertyStepComboBox nextComboBox;
					GetPrevCurrentNextComboBoxes(currentPosition, out previousComboBox, out currentComboBox, out nextComboBox);
					// Null when the combo has no bound symbol value; errors are then neither set
					// nor cleared.
					var errorForCurrentRack = currentComboBox.Controller.SymbolValue;
					var foundErrorForCurrentRack = false;
					var errorMessage = string.Empty;

					// Bottle is handled separately: only its predecessor is checked, and the next
					// slot is enabled without a slot-count limit.
					if (currentComboBox.Text == RackBottle)
					{
						if (previousComboBox != null &&
							!RacksAreCompatible(previousComboBox.Text, currentComboBox.Text, out errorMessage))
						{
							foundErrorForCurrentRack = true;
						}
						else if (nextComboBox != null)
						{
							nextComboBox.Enabled = true;
							if (changeInvalidNextCombo)
							{
								// Force the next rack combo to reload its list with all items.
								nextComboBox.Text = RackNotUsed;
								nextComboBox.Text = RackBottle;
							}
						}
					}
					else if (currentPosition == 1 && currentComboBox.Text == RackNotUsed)
					{
						foundErrorForCurrentRack = true;
						errorMessage = Mivotor.DDK.V2.AFC3000.EditorPlugIn.Properties.Resources.Rack_combination_error_1st_not_used;
					}
					else if (previousComboBox != null &&
								!RacksAreCompatible(previousComboBox.Text, currentComboBox.Text, out errorMessage))
					{
						foundErrorForCurrentRack = true;
					}
					else if (nextComboBox != null)
					{
						// NotUsed in any slot fails this check, so the next slot is disabled and
						// set to NotUsed. The recursive call repeats this, so every later slot
						// ends up disabled and NotUsed.
						if (CompatibleRackCanBeSpecifiedInNextPosition(currentComboBox.Text, currentPosition))
						{
							// Re-enable the next combo, it may have been disabled before.
							nextComboBox.Enabled = true;
							// The arguments are swapped here, so the next rack's type picks the
							// rule. For example, current 21Pos and next Bottle: Bottle as rackA
							// rejects 21Pos, and the next combo is reset to NotUsed. With
							// changeInvalidNextCombo false a clash is left as it is and is
							// reported when the walk reaches that slot.
							if (changeInvalidNextCombo &&
								!RacksAreCompatible(nextComboBox.Text, currentComboBox.Text, out errorMessage))
							{
								nextComboBox.Text = RackNotUsed;
							}
						}
						else
						{
							nextComboBox.Enabled = false;
							nextComboBox.Text = RackNotUsed;
						}
					}

					// On an error the walk stops here, so the slots after this one are disabled
					// but not re-checked.
					if (foundErrorForCurrentRack)
					{
						if (errorForCurrentRack != null)
						{
							errorForCurrentRack.ConstraintError.SetError(errorMessage);
						}

						// All subsequent racks should be disabled
						this.DisableComboBoxesAfterCurrentPosition(currentPosition);
						return;
					}
					else
					{
						if (errorForCurrentRack != null)
						{
							errorForCurrentRack.ConstraintError.ResetError();
						}

						// Recursion moves one slot forward with the same flag until position 7
						// ends it.
						this.CheckComboBoxRack(currentPosition + 1, changeInvalidNextCombo);
					}
				}
			}
		}

		private void comboboxRack_MouseLeave(object sender, EventArgs e)
		{
			ComboBox cmbBox = sender as ComboBox;
			if (cmbBox != null)
			{
				m_ToolTip.Hide(cmbBox);
			}
		}

		/// <summary>
		/// Runs instead of validation while validation is off. Once no rack text is empty,
		/// validation is switched on and all slots are checked from the first.
		/// </summary>
		private void CheckForEmptyRacksWhenValidationModeOff(PropertyStepComboBox currentComboBox)
		{
			// The rack has just been set, so no warning is shown for it anymore.
			m_ToolTip.SetToolTip(currentComboBox, string.Empty);

			var firstEmptyRackComboBox = this.GetFirstEmptyRackComboBox();
			if (firstEmptyRackComboBox == null)
			{
				// Set before the call because CheckComboBoxRack returns at once while this flag is
				// false.
				m_ValidationModeOn = true;

				// Validation mode is on now, so this invocation goes through
				// all the checks and performs whatever corrections are necessary
				CheckComboBoxRack(1, changeInvalidNextCombo: false);
			}
		}

		/// <summary>
		/// Returns 1–6 for the rack combos and 0 for any other control, which CheckComboBoxRack
		/// ignores.
		/// </summary>
		private int GetComboBoxIndex(PropertyStepComboBox combo)
		{
			int position = 0;

			if (combo == comboboxRack1)
			{
				position = 1;
			}
			else if (combo == comboboxRack2)
			{
				position = 2;
			}
			else if (combo == comboboxRack3)
			{
				position = 3;
			}
			else if (combo == comboboxRack4)
			{
				position = 4;
			}
			else if (combo == comboboxRack5)
			{
				position = 5;
			}
			else if (combo == comboboxRack6)
			{
				position = 6;
			}

			return position;
		}

		private void comboboxRack_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Shared handler for all six rack combos, attached in InitializeComponent.
			PropertyStepComboBox currentComboBox = sender as PropertyStepComboBox;
			if (currentComboBox != null)
			{
				if (!m_ValidationModeOn)
				{
					this.CheckForEmptyRacksWhenValidationModeOff(currentComboBox);
					return;
				}

				this.CheckComboBoxRack(this.GetComboBoxIndex(currentComboBox));
			}
		}

		/// <summary>
		/// Get first empty rack combobox
		/// </summary>
		/// <returns> An input combobox or null</returns>
		private PropertyStepComboBox GetFirstEmptyRackComboBox()
		{
			// Checks the slots in order, so the lowest-numbered combo with empty or null Text is
			// returned.
			PropertyStepComboBox firstEmptyRackComboBox = null;

			if (string.IsNullOrEmpty(comboboxRack1.Text))
			{
				firstEmptyRackComboBox = comboboxRack1;
			}
			else if (string.IsNullOrEmpty(comboboxRack2.Text))
			{
				firstEmptyRackComboBox = comboboxRack2;
			}
			else if (string.IsNullOrEmpty(comboboxRack3.Text))
			{
				firstEmptyRackComboBox = comboboxRack3;
			}
			else if (string.IsNullOrEmpty(comboboxRack4.Text))
			{
				firstEmptyRackComboBox = comboboxRack4;
			}
			else if (string.IsNullOrEmpty(comboboxRack5.Text))
			{
				firstEmptyRackComboBox = comboboxRack5;
			}
			else if (string.IsNullOrEmpty(comboboxRack6.Text))
			{
				firstEmptyRackComboBox = comboboxRack6;
			}

			return firstEmptyRackComboBox;
		}

		/// <summary>
		/// Clears state left by earlier validation so the user can fill every slot, whatever was
		/// disabled or marked before.
		/// </summary>
		private void EnableComboBoxAndResetErrorAndToolTip(PropertyStepComboBox comboBox)
		{
			comboBox.Enabled = true;
			var supportConstraintError = comboBox.Controller.SymbolValue;
			if (supportConstraintError != null)
			{
				supportConstraintError.ConstraintError.ResetError();
			}

			m_ToolTip.SetToolTip(comboBox, string.Empty);
		}

		private void SetToolTipIfUndefinedRackComboBox(PropertyStepComboBox comboBox)
		{
			// Only combos with no text get the hover warning; its text matches the balloon shown
			// on page enter.
			if (string.IsNullOrEmpty(comboBox.Text))
			{
				m_ToolTip.SetToolTip(comboBox,
					string.Format(CultureInfo.CurrentCulture,
						"{0}\n\n{1}",
						Mivotor.DDK.V2.AFC3000.EditorPlugIn.Properties.Resources.Rack_undefined_message1,
						Mivotor.DDK.V2.AFC3000.EditorPlugIn.Properties.Resources.Rack_undefined_message2));
			}
		}

		private void SetToolTipForAllUndefinedRackComboBoxes()
		{
			this.SetToolTipIfUndefinedRackComboBox(comboboxRack1);
			this.SetToolTipIfUndefinedRackComboBox(comboboxRack2);
			this.SetToolTipIfUndefinedRackComboBox(comboboxRack3);
			this.SetToolTipIfUndefinedRackComboBox(comboboxRack4);
			this.SetToolTipIfUndefinedRackComboBox(comboboxRack5);
			this.SetToolTipIfUndefinedRackComboBox(comboboxRack6);
		}

		private void Component_PageEnterEvent(object sender, PageEnterArgs e)
		{
			// Nothing is done outside construction mode.
			if (m_Page.Component.EditMethod.Mode == EditMode.Construction)
			{
				var firstEmptyRackComboBox = this.GetFirstEmptyRackComboBox();
				if (firstEmptyRackComboBox != null)
				{
					this.EnableComboBoxAndResetErrorAndToolTip(this.comboboxRack1);
					this.EnableComboBoxAndResetErrorAndToolTip(this.comboboxRack2);
					this.EnableComboBoxAndResetErrorAndToolTip(this.comboboxRack3);
					this.EnableComboBoxAndResetErrorAndToolTip(this.comboboxRack4);
					this.EnableComboBoxAndResetErrorAndToolTip(this.comboboxRack5);
					this.EnableComboBoxAndResetErrorAndToolTip(this.comboboxRack6);
					this.SetToolTipForAllUndefinedRackComboBoxes();
					// The balloon is anchored 5 px in from the left and 5 px above the bottom of
					// the first empty combo, and stays for ToolTipAutoPopDelayMilliSec.
					m_ToolTip.Show(
						string.Format(CultureInfo.CurrentCulture, "{0}\n\n{1}",
							Mivotor.DDK.V2.AFC3000.EditorPlugIn.Properties.Resources.Rack_undefined_message1,
							Mivotor.DDK.V2.AFC3000.EditorPlugIn.Properties.Resources.Rack_undefined_message2),
						firstEmptyRackComboBox,
						5,
						firstEmptyRackComboBox.Height - 5,
						ToolTipAutoPopDelayMilliSec);
					// Switched off after the combos are reset, so rack changes only watch for the
					// remaining empty slots until all have text.
					m_ValidationModeOn = false;
				}
				else
				{
					// Always check everything and do all the modification necessary on page enter event
					m_ValidationModeOn = true;
					// With changeInvalidNextCombo false, a next slot whose rack clashes keeps its
					// text, and a slot after Bottle is not reloaded. A next slot beyond the
					// allowed count is still disabled and set to NotUsed.
					this.CheckComboBoxRack(1, changeInvalidNextCombo: false);
				}
			}
		}

		private void Component_PageValidationEvent(object sender, PageValidationArgs e)
		{
			// Only this pair of texts fails; e.fail marks the movement mode combo.
			if (comboboxCollectMode.Text == SawVerticalCollectMode &&
				comboboxMovementMode.Text == ContinueMovementMode)
			{
				// These two modes cannot be combined.
				e.Fail(Mivotor.DDK.V2.AFC3000.EditorPlugIn.Properties.Resources.Collect_mode_movement_mode_incompatible, this.comboboxMovementMode);
			}
		}

		private void Component_OnWizardFinished(object sender, EventArgs e)
		{
			// The page component's symbol is the parent under which the "Valve" child is looked
			// up.
			CreateValveCommand(m_Page.Component.Symbol);
		}

		private void FractionCollectionContext_FractionCollectionModeChanged(object sender, EventArgs e)
		{
			// Set the page enable status
			this.UpdatePageEnabled(true);
		}

		private void UpdatePageEnabled(bool updateScript)
		{
			// The page is enabled unless a context exists and its mode is Off; with updateScript,
			// the component gets the same flag.
			m_Page.Enabled = m_FractionCollectionContext == null ||
					m_FractionCollectionContext.FractionCollectionMode != FractionCollectionMode.Off;

			if (updateScript)
			{
				m_Page.Component.Enabled = m_Page.Enabled;
			}
		}

		/// <summary>
		/// Creation of the additional commands doesn't support yet in DDK.
		/// Back door implementation is the alternate way.
		/// </summary>
		/// <param name="parentSymbol">Command parent symbol</param>
		[SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Mivotor.Chromeleon.DDK.V2.InstrumentMethodEditor.ISymbolStep.#SymbolValue", Justification = "valve is a command")]
		private void CreateValveCommand(ISymbol parentSymbol)
		{
			// Nothing happens unless a device view session is open or if the parent has no numeric
			// "Valve" child.
			if (m_EditMethod.IsDeviceViewSessionOpen)
			{
				INumericProperty valve = parentSymbol.Child("Valve") as INumericProperty;
				if (valve != null)
				{
					// The step is created before the duplicate check; if the stage already has a
					// step for the valve path, it is not inserted.
					IPropertyStep propertyStep = m_EditMethod.CreateStep(valve, m_Page.Component) as IPropertyStep;
					propertyStep.SymbolValue.BindingValue = "Drain";

					ITimeStep stage = m_EditMethod.Stages.GetFirstTimeStepOfStage(Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SeparationMethodStage.EquilibrationMain, true);

					// Drain valve shall be set to DRAIN by default during run.
					// If existing Separation Method contains Drain valve COMMAND already don't override it.
					if (null == FindStepInTimeStep(valve.Path, stage))
					{
						// Inserting at index 0 makes the valve step the first step of the stage.
						stage.SymbolSteps.Insert(0, propertyStep);
					}
				}
			}
		}

		private static ISymbolStep FindStepInTimeStep(string path, ITimeStep stage)
		{
			// Returns null for an empty path or a missing stage; otherwise returns the first step
			// whose symbol path matches exactly.
			if (string.IsNullOrEmpty(path) || stage == null)
			{
				return null;
			}

			foreach (ISymbolStep step in stage.SymbolSteps)
			{
				if (step.Symbol.Path == path)
				{
					return step;
				}
			}

			return null;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// Only the designer container is disposed here.
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Layout comes from the resource file. Each SymbolPath binds a control to the method
		/// symbol of that name, and all six rack combos share one SelectedIndexChanged handler.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FractionCollectionGeneralPage));
			this.labelCollectMode = new Label();
			this.comboboxCollectMode = new PropertyStepComboBox();
			this.rangelabelCollectMode = new PropertyRangeLabel();
			this.labelMovementMode = new Label();
			this.comboboxMovementMode = new PropertyStepComboBox();
			this.rangelabelMovementMode = new PropertyRangeLabel();
			this.comboboxRack1 = new PropertyStepComboBox();
			this.comboboxRack2 = new PropertyStepComboBox();
			this.comboboxRack3 = new PropertyStepComboBox();
			this.comboboxRack4 = new PropertyStepComboBox();
			this.comboboxRack5 = new PropertyStepComboBox();
			this.comboboxRack6 = new PropertyStepComboBox();
			this.labelRack1 = new Label();
			this.labelRack2 = new Label();
			this.labelRack3 = new Label();
			this.labelRack4 = new Label();
			this.labelRack5 = new Label();
			this.labelRack6 = new Label();
			this.checkAutoMoveToRinsePos = new PropertyStepCheckBox();
			this.SuspendLayout();
			//
			// labelCollectMode
			//
			resources.ApplyResources(this.labelCollectMode, "labelCollectMode");
			this.labelCollectMode.Name = "labelCollectMode";
			//
			// comboboxCollectMode
			//
			this.comboboxCollectMode.FormattingEnabled = true;
			resources.ApplyResources(this.comboboxCollectMode, "comboboxCollectMode");
			this.comboboxCollectMode.Name = "comboboxCollectMode";
			this.comboboxCollectMode.SymbolPath = "CollectMode";
			//
			// rangelabelCollectMode
			//
			resources.ApplyResources(this.rangelabelCollectMode, "rangelabelCollectMode");
			this.rangelabelCollectMode.Name = "rangelabelCollectMode";
			this.rangelabelCollectMode.SymbolPath = "CollectMode";
			//
			// labelMovementMode
			//
			resources.ApplyResources(this.labelMovementMode, "labelMovementMode");
			this.labelMovementMode.Name = "labelMovementMode";
			//
			// comboboxMovementMode
			//
			this.comboboxMovementMode.FormattingEnabled = true;
			resources.ApplyResources(this.comboboxMovementMode, "comboboxMovementMode");
			this.comboboxMovementMode.Name = "comboboxMovementMode";
			this.comboboxMovementMode.SymbolPath = "MovementMode";
			//
			// rangelabelMovementMode
			//
			resources.ApplyResources(this.rangelabelMovementMode, "rangelabelMovementMode");
			this.rangelabelMovementMode.Name = "rangelabelMovementMode";
			this.rangelabelMovementMode.SymbolPath = "MovementMode";
			//
			// comboboxRack1
			//
			this.comboboxRack1.FormattingEnabled = true;
			resources.ApplyResources(this.comboboxRack1, "comboboxRack1");
			this.comboboxRack1.Name = "comboboxRack1";
			this.comboboxRack1.SymbolPath = "Rack1";
			this.comboboxRack1.SelectedIndexChanged += new System.EventHandler(this.comboboxRack_SelectedIndexChanged);
			//
			// comboboxRack2
			//
			this.comboboxRack2.FormattingEnabled = true;
			resources.ApplyResources(this.comboboxRack2, "comboboxRack2");
			this.comboboxRack2.Name = "comboboxRack2";
			this.comboboxRack2.SymbolPath = "Rack2";
			this.comboboxRack2.SelectedIndexChanged += new System.EventHandler(this.comboboxRack_SelectedIndexChanged);
			//
			// comboboxRack3
			//
			this.comboboxRack3.FormattingEnabled = true;
			resources.ApplyResources(this.comboboxRack3, "comboboxRack3");
			this.comboboxRack3.Name = "comboboxRack3";
			this.comboboxRack3.SymbolPath = "Rack3";
			this.comboboxRack3.SelectedIndexChanged += new System.EventHandler(this.comboboxRack_SelectedIndexChanged);
			//
			// comboboxRack4
			//
			this.comboboxRack4.FormattingEnabled = true;
			resources.ApplyResources(this.comboboxRack4, "comboboxRack4");
			this.comboboxRack4.Name = "comboboxRack4";
			this.comboboxRack4.SymbolPath = "Rack4";
			this.comboboxRack4.SelectedIndexChanged += new System.EventHandler(this.comboboxRack_SelectedIndexChanged);
			//
			// comboboxRack5
			//
			this.comboboxRack5.FormattingEnabled = true;
			resources.ApplyResources(this.comboboxRack5, "comboboxRack5");
			this.comboboxRack5.Name = "comboboxRack5";
			this.comboboxRack5.SymbolPath = "Rack5";
			this.comboboxRack5.SelectedIndexChanged += new System.EventHandler(this.comboboxRack_SelectedIndexChanged);
			//
			// comboboxRack6
			//
			this.comboboxRack6.FormattingEnabled = true;
			resources.ApplyResources(this.comboboxRack6, "comboboxRack6");
			this.comboboxRack6.Name = "comboboxRack6";
			this.comboboxRack6.SymbolPath = "Rack6";
			this.comboboxRack6.SelectedIndexChanged += new System.EventHandler(this.comboboxRack_SelectedIndexChanged);
			//
			// labelRack1
			//
			resources.ApplyResources(this.labelRack1, "labelRack1");
			this.labelRack1.Name = "labelRack1";
			//
			// labelRack2
			//
			resources.ApplyResources(this.labelRack2, "labelRack2");
			this.labelRack2.Name = "labelRack2";
			//
			// labelRack3
			//
			resources.ApplyResources(this.labelRack3, "labelRack3");
			this.labelRack3.Name = "labelRack3";
			//
			// labelRack4
			//
			resources.ApplyResources(this.labelRack4, "labelRack4");
			this.labelRack4.Name = "labelRack4";
			//
			// labelRack5
			//
			resources.ApplyResources(this.labelRack5, "labelRack5");
			this.labelRack5.Name = "labelRack5";
			//
			// labelRack6
			//
			resources.ApplyResources(this.labelRack6, "labelRack6");
			this.labelRack6.Name = "labelRack6";
			//
			// checkAutoMoveToRinsePos
			//
			resources.ApplyResources(this.checkAutoMoveToRinsePos, "checkAutoMoveToRinsePos");
			this.checkAutoMoveToRinsePos.Name = "checkAutoMoveToRinsePos";
			this.checkAutoMoveToRinsePos.SymbolPath = "MoveToRinsePosOnSeqEnd";
			this.checkAutoMoveToRinsePos.UseVisualStyleBackColor = true;
			//
			// FractionCollectionGeneralPage
			//
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.labelCollectMode);
			this.Controls.Add(this.comboboxCollectMode);
			this.Controls.Add(this.rangelabelCollectMode);
			this.Controls.Add(this.labelMovementMode);
			this.Controls.Add(this.comboboxMovementMode);
			this.Controls.Add(this.rangelabelMovementMode);
			this.Controls.Add(this.labelRack1);
			this.Controls.Add(this.labelRack2);
			this.Controls.Add(this.labelRack3);
			this.Controls.Add(this.labelRack4);
			this.Controls.Add(this.labelRack5);
			this.Controls.Add(this.labelRack6);
			this.Controls.Add(this.comboboxRack1);
			this.Controls.Add(this.comboboxRack2);
			this.Controls.Add(this.comboboxRack3);
			this.Controls.Add(this.comboboxRack4);
			this.Controls.Add(this.comboboxRack5);
			this.Controls.Add(this.comboboxRack6);
			this.Controls.Add(this.checkAutoMoveToRinsePos);
			this.Name = "FractionCollectionGeneralPage";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
