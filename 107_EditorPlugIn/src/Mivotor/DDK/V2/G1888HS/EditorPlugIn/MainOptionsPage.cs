/*
 * A UserControl options page that links to its host page through Initialize and then checks the
 * cycle-time setting whenever one of the timing values changes. Initialize stores the page and
 * edit method and subscribes to the page's enter and leave events. On enter, a shared handler is
 * attached to the symbol values behind six time boxes; on leave, it is detached again. Each
 * "Value" change runs CheckConstraintErrors, which sets or clears a constraint error on the
 * GCCycleTime symbol. Initialize must run before the page is entered, because the handlers read
 * the controls' controllers.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
using Mivotor.Torrerix.Help;
using Mivotor.Torrerix.DDK.V2.Symbols;
using Mivotor.DDK.V2.G1888HS.EditorPlugIn.Properties;

namespace Mivotor.DDK.V2.G1888HS.EditorPlugIn
{
    public partial class MainOptionsPage : UserControl, IInitPage
    {
        /// <summary>
        /// Both are null until Initialize assigns them.
        /// </summary>
        private IPage m_Page;
        private IEditMethod m_EditMethod;

        private AdvancedOptionsPage m_AdvancedOptionsPage;
        public AdvancedOptionsPage AdvancedOptionsPage
        {
            get => m_AdvancedOptionsPage;
            set => m_AdvancedOptionsPage = value;
        }

        public MainOptionsPage()
        {
            // Builds the controls; the designer code also binds each box and range label to its
            // symbol through SymbolPath.
            InitializeComponent();
        }

        /// <summary>
        /// The cast assumes the host page also implements IPageHelpSupport. The two event
        /// subscriptions made here are what drive all of the checking below.
        /// </summary>
        public void Initialize(IPage page, IEditMethod editMethod)
        {
            m_Page = page;
            m_EditMethod = editMethod;

            ((IPageHelpSupport)page).TopicId = HelpTopicId.G1888HSOptionsMainPage;

            // In Status mode the panel keeps the position from the resources. In every other mode
            // it is moved to the top of the control.
            if (m_EditMethod.Mode != EditMode.Status)
            {
                panel.Location = new System.Drawing.Point(panel.Location.X, 0);
            }

            m_Page.Component.PageEnterEvent += Component_PageEnterEvent;
            m_Page.Component.PageLeaveEvent += Component_PageLeaveEvent;
        }

        /// <summary>
        /// Hooks the same handler onto the five step times and GCCycleTime. The vial, shaking and
        /// temperature controls are never hooked. Unconnected boxes are skipped, and each symbol
        /// value is expected to implement INotifyPropertyChanged.
        /// </summary>
        private void Component_PageEnterEvent(object sender, PageEnterArgs e)
        {
            if (textBoxGCCycleTime.Controller.IsPropertyStepConnected)
            {
                var sv = textBoxGCCycleTime.Controller.SymbolValue as INotifyPropertyChanged;
                sv.PropertyChanged += SymbolValue_PropertyChanged;
            }
            if (textBoxPressurizationTime.Controller.IsPropertyStepConnected)
            {
                var sv = textBoxPressurizationTime.Controller.SymbolValue as INotifyPropertyChanged;
                sv.PropertyChanged += SymbolValue_PropertyChanged;
            }
            if (textBoxPressurizationEqTime.Controller.IsPropertyStepConnected)
            {
                var sv = textBoxPressurizationEqTime.Controller.SymbolValue as INotifyPropertyChanged;
                sv.PropertyChanged += SymbolValue_PropertyChanged;
            }
            if (textBoxLoopFillTime.Controller.IsPropertyStepConnected)
            {
                var sv = textBoxLoopFillTime.Controller.SymbolValue as INotifyPropertyChanged;
                sv.PropertyChanged += SymbolValue_PropertyChanged;
            }
            if (textBoxLoopEquilibrationTime.Controller.IsPropertyStepConnected)
            {
                var sv = textBoxLoopEquilibrationTime.Controller.SymbolValue as INotifyPropertyChanged;
                sv.PropertyChanged += SymbolValue_PropertyChanged;
            }
            if (textBoxInjectTime.Controller.IsPropertyStepConnected)
            {
                var sv = textBoxInjectTime.Controller.SymbolValue as INotifyPropertyChanged;
                sv.PropertyChanged += SymbolValue_PropertyChanged;
            }
        }

        /// <summary>
        /// Mirrors the enter handler check for check, so repeated visits to the page don't stack
        /// duplicate subscriptions.
        /// </summary>
        private void Component_PageLeaveEvent(object sender, PageLeaveArgs e)
        {
            if (textBoxGCCycleTime.Controller.IsPropertyStepConnected)
            {
                var sv = textBoxGCCycleTime.Controller.SymbolValue as INotifyPropertyChanged;
                sv.PropertyChanged -= SymbolValue_PropertyChanged;
            }
            if (textBoxPressurizationTime.Controller.IsPropertyStepConnected)
            {
                var sv = textBoxPressurizationTime.Controller.SymbolValue as INotifyPropertyChanged;
                sv.PropertyChanged -= SymbolValue_PropertyChanged;
            }
            if (textBoxPressurizationEqTime.Controller.IsPropertyStepConnected)
            {
                var sv = textBoxPressurizationEqTime.Controller.SymbolValue as INotifyPropertyChanged;
                sv.PropertyChanged -= SymbolValue_PropertyChanged;
            }
            if (textBoxLoopFillTime.Controller.IsPropertyStepConnected)
            {
                var sv = textBoxLoopFillTime.Controller.SymbolValue as INotifyPropertyChanged;
                sv.PropertyChanged -= SymbolValue_PropertyChanged;
            }
            if (textBoxLoopEquilibrationTime.Controller.IsPropertyStepConnected)
            {
                var sv = textBoxLoopEquilibrationTime.Controller.SymbolValue as INotifyPropertyChanged;
                sv.PropertyChanged -= SymbolValue_PropertyChanged;
            }
            if (textBoxInjectTime.Controller.IsPropertyStepConnected)
            {
                var sv = textBoxInjectTime.Controller.SymbolValue as INotifyPropertyChanged;
                sv.PropertyChanged -= SymbolValue_PropertyChanged;
            }
        }

        /// <summary>
        /// Other property notifications are ignored, so only a real value change triggers a
        /// recheck.
        /// </summary>
        private void SymbolValue_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Value")
            {
                CheckConstraintErrors();
            }
        }

        /// <summary>
        /// Missing values count as 0. Example: pressurization 1, pressurization eq 0.5, loop fill
        /// 0.2, loop eq 0.1 and inject 1 give minTime = 0.5 + 2.8 = 3.3. A cycle time of 3.3 is
        /// flagged because equality fails too, while 3.4 passes.
        /// </summary>
        private void CheckConstraintErrors()
        {
            var gcCycleTime = textBoxGCCycleTime.Controller.ValueAsDouble;
            var pressureTime = textBoxPressurizationTime.Controller.ValueAsDouble;
            var pressureEqTime = textBoxPressurizationEqTime.Controller.ValueAsDouble;
            var loopFillTime = textBoxLoopFillTime.Controller.ValueAsDouble;
            var loopEqTime = textBoxLoopEquilibrationTime.Controller.ValueAsDouble;
            var injectTime = textBoxInjectTime.Controller.ValueAsDouble;
            var offsetTime = 0.5;

            var minTime = offsetTime + pressureTime.GetValueOrDefault(0)
                + pressureEqTime.GetValueOrDefault(0)
                + loopFillTime.GetValueOrDefault(0)
                + loopEqTime.GetValueOrDefault(0)
                + injectTime.GetValueOrDefault(0);

            // The error is reset before the test, so an error from an earlier check disappears
            // once the constraint holds. A null cycle time leaves the error cleared.
            ISymbolValue symbolValue = textBoxGCCycleTime.Controller.SymbolValue;
            ((ISupportConstraintError)symbolValue).ConstraintError.ResetError();

            if (gcCycleTime.HasValue && gcCycleTime <= minTime)
            {
                ((ISupportConstraintError)symbolValue).ConstraintError.SetError(Resources.ErrorGCCycleTimeTooShort);
            }
        }

        /// <summary>
        /// Disposes the designer's component container when one was created, then lets the base
        /// class release the controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
