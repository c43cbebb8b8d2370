/*
 * The page offers the device's sample-preparation commands in a command list control and fills in
 * default parameter values whenever the control asks for them. Initialize must run first, because
 * it stores the page and edit method that every lookup reads from the component's symbol. It then
 * hooks the defaults event, adds the commands, and adds a ready-made Concentrate step when the
 * inject mode is a concentrate type. The volume capacity is computed last and is only read later,
 * when ReagentPrime or ReagentFlush defaults are applied.
 */
using System;
using System.Windows.Forms;

using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;

using System.Collections.Generic;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
using Mivotor.Torrerix.Help;

namespace Mivotor.DDK.V2.AS3000.EditorPlugIn
{
    public class PreparationPage : UserControl, IInitPage
    {
        #region Private field members

        private IPage m_Page;
        private IEditMethod m_EditMethod;
        /// <summary>
        /// Holds 10000 or 0 as set by GetVolumeCapacity, and stays 0 until Initialize has run.
        /// </summary>
        private double m_VolumeCapacity;

        private System.ComponentModel.IContainer components;
        private CommandListControl m_CommandControl;

        /// <summary>
        /// Names of child symbols looked up under the page component's symbol, and of symbolic
        /// parameter values; they must match the symbol names exactly.
        /// </summary>
        private static readonly string m_CommandPipet = "Pipet";
        private static readonly string m_CommandMix = "Mix";
        private static readonly string m_CommandFlushSP = "FlushSP";
        private static readonly string m_CommandDelaySP = "DelaySP";
        private static readonly string m_CommandSetNeedleHeight = "SetNeedleHeight";
        private static readonly string m_CommandDilute = "Dilute";
        private static readonly string m_CommandDispense = "Dispense";
        private static readonly string m_CommandConcentrate = "Concentrate";
        private static readonly string m_CommandReagentPrime = "ReagentPrime";
        private static readonly string m_CommandReagentFlush = "ReagentFlush";
        private static readonly string m_CommandLoadPosition = "LoadPosition";
        private static readonly string m_PropertyMode = "Mode";
        private static readonly string m_PropertyVolume = "Volume";
        private static readonly string m_CurrentVial = "CurrentVial";
        private static readonly string m_NoChange = "NoChange";
        private static readonly string m_Flush = "Flush";

        /// <summary>
        /// Sets the order in which commands are offered; GetPrepCommands drops names the symbol
        /// does not have, and LoadPosition is used only as a parameter value.
        /// </summary>
        private static readonly string[] m_PrepCommands = new string[]
        {
            m_CommandPipet,
            m_CommandMix,
            m_CommandFlushSP,
            m_CommandDelaySP,
            m_CommandSetNeedleHeight,
            m_CommandDilute,
            m_CommandDispense,
            m_CommandConcentrate,
            m_CommandReagentPrime,
            m_CommandReagentFlush
        };
        #endregion

        #region Constructor

        public PreparationPage()
        {
            InitializeComponent();
        }
        #endregion


        #region IInitPage

        public void Initialize(IPage page, IEditMethod editMethod)
        {
            (page as IPageHelpSupport).TopicId = HelpTopicId.AS3000_Sample_Preparation;
            m_Page = page;
            m_EditMethod = editMethod;

            // The handler is attached before any command is added, so each step the control
            // reports gets its defaults from SetDefaultCommandParameters.
            m_CommandControl.ApplyParameterDefaultValues += OnApplyParameterDefaultValues;
            m_CommandControl.AddCommands(GetPrepCommands());

            // Only concentrate inject modes start with a prefilled step; other modes start with an
            // empty list.
            if (ConcentrateInjectType(page.Component.Symbol))
            {
                m_CommandControl.AddInitialCommandSteps(GetInitialPrepCommands());

            }
            // Read later by GetDefaultVolume, so it must be set before any reagent step's defaults
            // are applied.
            m_VolumeCapacity = GetVolumeCapacity();
        }
        void OnApplyParameterDefaultValues(object sender, ApplyParameterDefaultValuesEventArgs e)
        {
            SetDefaultCommandParameters(e.CommandStep);
        }
        #endregion

        #region Private functions
        /// <summary>
        /// Reads the Mode property as a number and casts it to SetupPage.InjectType; a missing or
        /// non-numeric property gives false.
        /// </summary>
        private bool ConcentrateInjectType(ISymbol symbol)
        {
            INumericProperty numProp = symbol.Child(m_PropertyMode) as INumericProperty;
            if (numProp != null)
            {
                SetupPage.InjectType type = (SetupPage.InjectType)numProp.Value.Value;

                if (type == SetupPage.InjectType.Concentrate || type == SetupPage.InjectType.SequentialConcentrate)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Gives 10000 when the Volume property's value type is numeric, otherwise 0;
        /// GetDefaultVolume then turns these into "8000.0" or "1000.0".
        /// </summary>
        private double GetVolumeCapacity()
        {
            if (((m_Page.Component.Symbol.Child(m_PropertyVolume) as INumericProperty)).ValueType is ITypeNumeric)
                return 10000;

            return 0;
        }
        #endregion

        #region SampleHandling

        /// <summary>
        /// Yields at most one step, lazily when the control enumerates it, and none if the symbol
        /// has no Concentrate command. Its parameters are set by position: 0 is LoadPosition, 1 is
        /// 3 and 2 is 1.
        /// </summary>
        private IEnumerable<ICommandStep> GetInitialPrepCommands()
        {
            ICommand cmdConcentrate = m_Page.Component.Symbol.Child(m_CommandConcentrate) as ICommand;
            if (cmdConcentrate != null)
            {
                ICommandStep stepConcentrate = m_EditMethod.CreateStep(cmdConcentrate, m_Page.Component) as ICommandStep;
                stepConcentrate.Parameters[0].ValueExpression.Parse(m_CommandLoadPosition);
                stepConcentrate.Parameters[1].ValueExpression.Parse("3");
                stepConcentrate.Parameters[2].ValueExpression.Parse("1");
                yield return stepConcentrate;
            }
        }
        /// <summary>
        /// Returns the commands lazily, in m_PrepCommands order.
        /// </summary>
        private IEnumerable<ICommand> GetPrepCommands()
        {
            foreach (string cmd in m_PrepCommands)
            {
                ICommand command = m_Page.Component.Symbol.Child(cmd) as ICommand;
                if (command != null)
                    yield return command;
            }

        }
        /// <summary>
        /// Maps capacity to a default volume string by thresholds: at least 10000 gives "8000.0",
        /// at least 5000 gives "4700.0", and anything lower, including 0, gives "1000.0".
        /// </summary>
        private string GetDefaultVolume()
        {
            string volume = "1000.0";    //default 1ml value
            if (m_VolumeCapacity >= 10000)
                volume = "8000.0";     //8 ml value
            else if (m_VolumeCapacity >= 5000)
                volume = "4700.0";      //4.7ml value

            return volume;
        }
        /// <summary>
        /// Matches the step's command name and parses literal defaults into parameters by position.
        /// Numbers are parsed with Normalize, while symbolic values such as CurrentVial are parsed
        /// as they are. A command with no branch, such as DelaySP, keeps the values it came with.
        /// </summary>
        private void SetDefaultCommandParameters(ICommandStep step)
        {
            try
            {
                if (step.Symbol.Name.Equals(m_CommandPipet, StringComparison.InvariantCulture))
                {
                    step.Parameters[0].ValueExpression.Parse("20.0", ExpressionParseOptions.Normalize);
                    step.Parameters[1].ValueExpression.Parse(m_CurrentVial);
                    step.Parameters[2].ValueExpression.Parse(m_CurrentVial);
                }
                else if (step.Symbol.Name.Equals(m_CommandMix, StringComparison.InvariantCulture))
                {
                    step.Parameters[0].ValueExpression.Parse(m_CurrentVial);
                    step.Parameters[1].ValueExpression.Parse("5", ExpressionParseOptions.Normalize);
                    step.Parameters[2].ValueExpression.Parse("250.0", ExpressionParseOptions.Normalize);
                }
                else if (step.Symbol.Name.Equals(m_CommandFlushSP, StringComparison.InvariantCulture))
                {
                    step.Parameters[0].ValueExpression.Parse("250.0", ExpressionParseOptions.Normalize);
                }
                else if (step.Symbol.Name.Equals(m_CommandSetNeedleHeight, StringComparison.InvariantCulture))
                {
                    step.Parameters[0].ValueExpression.Parse("2", ExpressionParseOptions.Normalize);
                }
                else if (step.Symbol.Name.Equals(m_CommandDilute, StringComparison.InvariantCulture))
                {
                    step.Parameters[0].ValueExpression.Parse("10.0", ExpressionParseOptions.Normalize);
                    step.Parameters[1].ValueExpression.Parse(m_CurrentVial);
                    step.Parameters[2].ValueExpression.Parse("990.0", ExpressionParseOptions.Normalize);
                    // Index 3 is left at its own value; Dispense likewise skips index 1, and
                    // Concentrate sets only index 1.
                    step.Parameters[4].ValueExpression.Parse(m_CurrentVial);
                }
                else if (step.Symbol.Name.Equals(m_CommandDispense, StringComparison.InvariantCulture))
                {
                    step.Parameters[0].ValueExpression.Parse("1000.0", ExpressionParseOptions.Normalize);
                    step.Parameters[2].ValueExpression.Parse(m_CurrentVial);
                }
                else if (step.Symbol.Name.Equals(m_CommandConcentrate, StringComparison.InvariantCulture))
                {
                    step.Parameters[1].ValueExpression.Parse("3", ExpressionParseOptions.Normalize);
                }
                else if (step.Symbol.Name.Equals(m_CommandReagentPrime, StringComparison.InvariantCulture))
                {
                    // With capacity 10000 this parses "8000.0"; with 0 it parses "1000.0".
                    step.Parameters[0].ValueExpression.Parse(GetDefaultVolume(), ExpressionParseOptions.Normalize);
                    step.Parameters[1].ValueExpression.Parse(m_Flush);
                    step.Parameters[2].ValueExpression.Parse(m_NoChange);
                    step.Parameters[3].ValueExpression.Parse("3", ExpressionParseOptions.Normalize);
                }
                else if (step.Symbol.Name.Equals(m_CommandReagentFlush, StringComparison.InvariantCulture))
                {
                    step.Parameters[0].ValueExpression.Parse(GetDefaultVolume(), ExpressionParseOptions.Normalize);
                    step.Parameters[1].ValueExpression.Parse(m_CurrentVial);
                    step.Parameters[2].ValueExpression.Parse(m_NoChange);
                    step.Parameters[3].ValueExpression.Parse("3", ExpressionParseOptions.Normalize);
                }
            }
            catch (Exception)
            {
                // Any exception while filling parameters, such as a failed parse or a missing
                // parameter index, shows this message. Parameters already set before the failure
                // keep their new values.
                MessageBox.Show(Properties.Resources.VialTrayMissing, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Disposes the designer container; child controls are disposed by the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: it creates the command list and applies the localized resources to it
        /// and to the page.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PreparationPage));
            this.m_CommandControl = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.CommandListControl();
            this.SuspendLayout();
            // 
            // m_CommandControl
            // 
            resources.ApplyResources(this.m_CommandControl, "m_CommandControl");
            this.m_CommandControl.Name = "m_CommandControl";
            // 
            // PreparationPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_CommandControl);
            this.Name = "PreparationPage";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
