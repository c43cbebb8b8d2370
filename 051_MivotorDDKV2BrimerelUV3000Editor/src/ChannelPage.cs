/*
 * Lets the user edit the detector's channels in a grid with Wavelength and Response columns, and
 * keeps the method's acquisition mode and steps in line with which channels are active. Initialize
 * must run before any page event, because it stores the page and method, hooks the events and
 * builds the grid. Grid edits and activation changes rerun the wavelength check. Page entry
 * records which channels are active. Validation checks required values, then writes the
 * acquisition mode, adds an Autozero step and removes time table steps of channels switched off
 * since entry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
using Mivotor.Torrerix.DDK.V2.Symbols;
using Mivotor.DDK.V2.Brimerel.UV3000.EditorPlugIn.Properties;

namespace Mivotor.DDK.V2.Brimerel.UV3000.EditorPlugIn
{
    /// Page where the user can configure the channels of the detector.
    public partial class ChannelPage : UserControl, IInitPage
    {
        #region Fields

        IEditMethod m_EditorMethod;
        IPage m_Page;
        readonly IDetector m_Detector;
        private IList<ChannelGridColumnInfo> m_PropertiesToEdit;
        /// <summary>
        /// Activation state of each channel editor at page entry, indexed like ChannelsEditors.
        /// Validation compares it with the current state to find channels turned off during this
        /// visit.
        /// </summary>
        private bool[] m_channelActivatedInitially;

        #endregion
        /// Creates the page including all controls that are inside.
        /// <param name="detector">The detector whose channels are edited on this page.</param>
        public ChannelPage( IDetector detector )
        {
            InitializeComponent();
            m_Detector = detector;
        }

        #region IInitPage Members

        public void Initialize(IPage page, IEditMethod editMethod)
        {
            m_Page = page;
            m_EditorMethod = editMethod;
            // From here on, whether the page is shown and enabled follows the detector's Selected
            // flag.
            m_Detector.SelectedChanged += DetectorSelectionChanged;
            // register to global page events
            m_Page.Component.PageEnterEvent += PageEnterEvent;
            m_Page.Component.PageValidationEvent += PageValidationEvent;


            // Runs last because InitChannelGrid passes m_Page.Component to the grid, so m_Page
            // must already be set.
            InitChannelGrid();
        }

        #endregion

        /// <summary>
        /// Inits the channel grid.
        /// </summary>
        public void InitChannelGrid()
        {
            //Define Columns
            m_PropertiesToEdit = new List<ChannelGridColumnInfo>();
            // These property names are both the grid column keys and the child symbol names that
            // validation and step removal look up for each channel.
            m_PropertiesToEdit.Add(new ChannelGridColumnInfo("Wavelength", Resources.PropertyNameWavelength, true));
            m_PropertiesToEdit.Add(new ChannelGridColumnInfo("Response", Resources.PropertyNameResponse, true));

            List<IChannelDescription> channelDescriptions = new List<IChannelDescription>(m_Detector.Channels);

            m_ChannelGridControl.Init(m_Page.Component, channelDescriptions, m_PropertiesToEdit);
            m_ChannelGridControl.AcquisitionTimesVisible = true;

            for (int i = 0; i < m_ChannelGridControl.ChannelsEditors.Count; i++)
            {
                m_ChannelGridControl.ChannelsEditors[i].ActivatedChanged += Channel_ActivationChanged;
            }

            // Sized only after the grid's Init has built its editors, so its indexes match
            // ChannelsEditors.
            m_channelActivatedInitially = new bool[m_ChannelGridControl.ChannelsEditors.Count];

            m_ChannelGridControl.CellValueChanged += m_ChannelGridControl_CellValueChanged;
        }

        /// <summary>
        /// Gets whether any channel beyond the first one is activated, which requires multi-wavelength mode.
        /// </summary>
        public bool MultiWavelengthModeRequired
        {
            get
            {
                for (int i = 0; i < m_ChannelGridControl.ChannelsEditors.Count; i++)
                {
                    // Only the first channel may be active in single-wavelength mode. With
                    // channels 0 and 2 active this returns true at i = 2; with only channel 0
                    // active it returns false.
                    if (m_ChannelGridControl.ChannelsEditors[i].Activated && i > 0)
                        return true;
                }

                return false;
            }
        }

        #region Events Handlers

        private void DetectorSelectionChanged(object sender, EventArgs e)
        {
            // While the detector is not selected, the page is both hidden and disabled.
            m_Page.Visible = m_Detector.Selected;
            m_Page.Component.Enabled = m_Detector.Selected;
        }

        private void PageEnterEvent(object sender, PageEnterArgs e)
        {
            //store initial channel activation states
            for (int i = 0; i < m_ChannelGridControl.ChannelsEditors.Count; i++)
                m_channelActivatedInitially[i] = m_ChannelGridControl.ChannelsEditors[i].Activated;

            // Also refreshes the wavelength errors, so a conflict already in the method shows as
            // soon as the page opens.
            CheckWvlInitialValues();
        }

        private void PageValidationEvent( object sender, PageValidationArgs e )
        {
            // Required values are checked only for user-triggered validation. For each active
            // channel, every column needs a non-empty binding value. The first gap fails with that
            // column's display name and returns, which skips the mode update, the Autozero step
            // and step removal.
            if (e.Context == PageEventContext.User)
            {
                for (int i = 0; i < m_ChannelGridControl.ChannelsEditors.Count; i++)
                {
                    if (m_ChannelGridControl.ChannelsEditors[i].Activated)
                    {
                        foreach (ChannelGridColumnInfo channelInfo in m_PropertiesToEdit)
                        {
                            ISymbolValue symbolValue = m_ChannelGridControl.GetSymbolValue(channelInfo.PropertyName, i);

                            if (symbolValue == null || string.IsNullOrEmpty(symbolValue.BindingValue))
                            {
                                string strMessage = string.Format(Resources.RecommendedValue, channelInfo.DisplayName);
                                e.Fail(strMessage);
                                return;
                            }
                        }
                    }
                }
            }

            // update multi-wavelength mode during driver wizard run and during instrument method save on connected instruments
            CheckWvlInitialValues();
            // Both calls read the current activation states, so they run only after the values
            // have passed.
            SetAcquisitionModeProperty();
            CreateAutozeroCommand();

            //remove dedicated time table steps for deactivated channel editors
            for (int i = 0; i < m_ChannelGridControl.ChannelsEditors.Count; i++)
            {
                IChannelEditor editor = m_ChannelGridControl.ChannelsEditors[i];
                m_Page.Component.Symbol.Child(editor.Name);
                // Only channels that were active on entry and are now inactive lose their steps. A
                // channel already inactive on entry keeps its steps.
                if (!editor.Activated && m_channelActivatedInitially[i])
                {
                    int removed = RemoveTimeTableStepsForDeactivatedChannel(editor);
                    if (removed > 0)
                        string.Format("Channel {1} deactivated, {0} associated time table steps removed from method!", removed, editor.Name);
                }
            }
        }

        private void Component_PageLeaveEvent( object sender, PageLeaveArgs e )
        {
        }

        #endregion

        #region Controls event handler
        private void Channel_ActivationChanged(object sender, EventArgs e)
        {
            CheckWvlInitialValues();
        }

        private void m_ChannelGridControl_CellValueChanged(object sender, EventArgs e)
        {
            CheckWvlInitialValues();
        }

        /// <summary>
        /// Checks the wavelengths of the channels against the multi-wavelength mode.
        /// </summary>
        private bool CheckWvlInitialValues()
        {
            // minFlag marks a wavelength at or below 450, maxFlag one at or above 451. Both
            // together are a conflict only when multi-wavelength mode is needed.
            bool minFlag = false;
            bool maxFlag = false;

            INumericSymbolValue[] wvlSymValue = new INumericSymbolValue[m_ChannelGridControl.Channels.Count];
            // Every channel's wavelength is read here, whether or not it is active.
            for (int i = 0; i < m_ChannelGridControl.Channels.Count; i++)
            {
                wvlSymValue[i] = m_ChannelGridControl.GetSymbolValue("Wavelength", i) as INumericSymbolValue;
                var channelSymValue = wvlSymValue[i];

                // Old errors are cleared first, so a conflict the user has just resolved stops
                // showing.
                if (channelSymValue != null)
                    channelSymValue.ConstraintError.ResetError();

                if (channelSymValue != null)
                {
                    if (channelSymValue.Value != null && channelSymValue.Value.HasValue)
                    {
                        if (channelSymValue.Value.HasValue)
                        {
                            // Example: channel 0 at 254 and channel 1 at 500 with both active sets
                            // both flags, so the error is put on every wavelength value and the
                            // method returns false. A value between 450 and 451 sets neither flag.
                            if (channelSymValue.Value.Value <= 450.0)
                                minFlag = true;

                            if (channelSymValue.Value.Value >= 451.0)
                                maxFlag = true;
                        }
                    }
                }
            }

            ///Displays Channel Error
            if (this.MultiWavelengthModeRequired & (minFlag && maxFlag))
            {
                string strMessage = string.Format(Resources.ErrorMultiWavelength);
                // set error message on all wavelength symbol values
                foreach (var symbolValue in wvlSymValue)
                    if (symbolValue != null)
                        symbolValue.ConstraintError.SetError(strMessage);

                return false;
            }
            return true;
        }

        private void SetAcquisitionModeProperty()
        {
            // Reaches the combo's bound symbol value through its PropertyStepController and writes
            // "MultiWavelength" or "SingleWavelength" from MultiWavelengthModeRequired.
            var symbolValue = ((PropertyStepController)m_ComboBoxAcquisitionMode.Controller).SymbolValue;

            string acquMode = (this.MultiWavelengthModeRequired) ? "MultiWavelength" : "SingleWavelength";
            symbolValue.BindingValue = acquMode;
        }

        private void CreateAutozeroCommand()
        {
            // Acts only while a device view session is open and the page symbol has an Autozero
            // child. The step goes to position 0 of the first Setup time step, and only if that
            // stage has no step with the same symbol path, so repeated validation adds it once.
            if (m_EditorMethod.IsDeviceViewSessionOpen)
            {
                Mivotor.Torrerix.DDK.V2.Symbols.Client.ISymbol autozeroSymbol = m_Page.Component.Symbol.Child("Autozero");
                if (autozeroSymbol != null)
                {
                    ISymbolStep step = m_EditorMethod.CreateStep(autozeroSymbol, m_Page.Component);
                    ITimeStep setupStage = m_EditorMethod.Stages.GetFirstTimeStepOfStage(SeparationMethodStage.Setup, true);
                    if (FindStepInStage(autozeroSymbol.Path, setupStage) == null)
                        setupStage.SymbolSteps.Insert(0, step);
                }
            }
        }

        /// <summary>
        /// Matches steps by symbol path string. Returns null for an empty path or a missing stage,
        /// and the caller takes null as "not present yet".
        /// </summary>
        private static ISymbolStep FindStepInStage(string path, ITimeStep stage)
        {
            if (string.IsNullOrEmpty(path) || stage == null)
                return null;

            foreach (ISymbolStep symbolStep in stage.SymbolSteps)
            {
                if (symbolStep.Symbol.Path == path)
                {
                    return symbolStep;
                }
            }
            return null;
        }

        /// <summary>
        /// Searches for multiple, marked to be used as dedicated steps in time table. Those steps
        /// must be removed, if the associated channel is deactivated. 
        /// </summary>
        /// <param name="editor"></param>
        /// <returns>Number of removed time table steps.</returns>
        private int RemoveTimeTableStepsForDeactivatedChannel(IChannelEditor editor)
        {
            // Returns 0 when the editor has no channel description, there is no method, or no
            // device view session is open.
            if (editor.ChannelDescription == null || m_EditorMethod == null || !m_EditorMethod.IsDeviceViewSessionOpen)
                return 0;

            List<ISymbolStep> steps2Remove = new List<ISymbolStep>();

            // GetStage is called with false, and the null-conditional turns a missing Method stage
            // into a null collection, which returns 0.
            var timeTableCollection = m_EditorMethod.Stages.GetStage(SeparationMethodStage.Method, false)?.TimeSteps;
            if (timeTableCollection == null || timeTableCollection.Count == 0)
                return 0;

            foreach (ITimeStep timeStep in timeTableCollection)
            {
                if (timeStep != null)
                {
                    foreach (ISymbolStep symbolStep in timeStep.SymbolSteps)
                    {
                        for (int i = 0; i < m_PropertiesToEdit.Count; i++)
                        {
                            // For each column, the channel's child symbol (for example its
                            // Wavelength) is compared with the step's symbol. Example: a
                            // deactivated channel with a Wavelength step at one time and a
                            // Response step at another gives 2.
                            if (editor.ChannelDescription.Symbol.Child(m_PropertiesToEdit[i].PropertyName) == symbolStep.Symbol)
                                steps2Remove.Add(symbolStep);
                        }
                    }
                }
            }

            // Steps are collected first and removed only after the scan, so the SymbolSteps
            // collections are not changed while they are being enumerated.
            int nRemoved = steps2Remove.Count;

            foreach (ISymbolStep symbolStep in steps2Remove)
                symbolStep.Remove();

            return nRemoved;
        }
        #endregion
    }
}
