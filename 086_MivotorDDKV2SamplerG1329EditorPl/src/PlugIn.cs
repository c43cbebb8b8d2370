/*
 * Registers the G1329 sampler with the method editor. Initialize enrolls the device symbol with
 * the injector subsystem, adds a device model with a sampler icon and builds one OptionsPage. That
 * page serves as a wizard page and as the page of the Options view. The component's enabled state
 * and the page's visibility then follow whether this injector is selected.
 */
using System;
using System.Windows.Forms;

using Mivotor.Torrerix.DDK.V2.Driver;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.DDK.V2.SamplerG1329.EditorPlugIn.Properties;

namespace Mivotor.DDK.V2.SamplerG1329.EditorPlugIn
{
    /// <summary>
    /// Binds this plug-in to the driver with ID "G1329".
    /// </summary>
    [DriverID("G1329")]
    public class PlugIn : IInitEditorPlugIn
    {
        private IDeviceModel m_DeviceModel;

        private IPage m_OptionsPage;

        internal IInjectorDevice InjectorDevice { get; private set; }

        #region IEditorPlugIn Member

        public void Initialize(IEditorPlugIn plugIn)
        {
            // Must come first, because it sets InjectorDevice, which UpdateEnablePlugIn reads at
            // the end of this method.
            RegisterSystemComponents(plugIn);
            m_DeviceModel = plugIn.DeviceModels.Add(plugIn.Symbol, DeviceIcon.Sampler);
            // The same page object is added to the wizard and to the Options view below.
            m_OptionsPage = m_DeviceModel.CreatePage(new OptionsPage(), Resources.PageCaptionOptions, plugIn.Symbol);
            m_DeviceModel.WizardPages.Add(m_OptionsPage, WizardPageOrder.Current);
            IEditorDeviceView view = m_DeviceModel.EditorDeviceViews.Add(EditorViewOrder.Options);
            view.Pages.Add(m_OptionsPage);

            // Re-evaluates enablement on every selection change.
            plugIn.System.InjectorSubsystem.InjectorDevices.InjectorSelectionChanged += new EventHandler<EventArgs>(InjectorDevices_InjectorSelectionChanged);
            UpdateEnablePlugIn();
        }

        #endregion

        private void RegisterSystemComponents(IEditorPlugIn plugIn)
        {
            plugIn.System.InjectorSubsystem.ReadyForInjectDevices.Add(plugIn.Symbol);
            InjectorDevice = plugIn.System.InjectorSubsystem.InjectorDevices.Add(plugIn.Symbol);
        }

        private void InjectorDevices_InjectorSelectionChanged(object sender, EventArgs e)
        {
            UpdateEnablePlugIn();
        }

        private void UpdateEnablePlugIn()
        {
            // In QueryOnly mode the enabled state and page visibility are left untouched.
            if (m_DeviceModel.Component.EditMethod.Mode == EditMode.QueryOnly)
                return;
            m_DeviceModel.Component.Enabled = InjectorDevice.Selected;
            m_OptionsPage.Visible = InjectorDevice.Selected;
        }
    }
}
