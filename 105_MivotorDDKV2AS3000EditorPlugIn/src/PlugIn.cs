using System;
using System.Globalization;
using System.Windows.Forms;

using Mivotor.Torrerix.DDK.V2.Driver;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.Symbols;
using Mivotor.Torrerix.Help;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;

namespace Mivotor.DDK.V2.AS3000.EditorPlugIn
{
    /// <summary>
    /// Implements the AS3000's editor plugin class instrument method wizard support.
    /// </summary>
    [DriverID("AS-3000")]
    public class PlugIn : IInitEditorPlugIn
    {
        #region Private field members

        private IDeviceModel m_DeviceModel;

        private IPage m_SetupPage;
        private IPage m_PreparationPage;
        #endregion


        #region Instance property members
        /// <summary>
        /// Get a reference to the injector device object.
        /// </summary>
        internal IInjectorDevice InjectorDevice { get; private set; }

        #endregion

        #region IEditorPlugIn interface

        /// <summary>
        /// Interface method defined by IInitEditorPlugIn.  This is called by the framework on
        /// startup.
        /// </summary>
        /// <param name="plugIn">Reference to the plugIn object</param>
        public void Initialize(IEditorPlugIn plugIn)
        {
            // Must run before the device model is added, because UpdateEnablePlugIn compares the
            // selected injector with InjectorDevice set here.
            RegisterSystemComponents(plugIn);

            // Register the device model
            m_DeviceModel = plugIn.DeviceModels.Add(plugIn.Symbol, Properties.Resources.autosampler);
            // Built from the device name before it is overwritten on the next line, so the type
            // keeps the original display name.
            string deviceType = string.Format(CultureInfo.InvariantCulture, "{0}: {1}", Properties.Resources.DeviceDisplayType, m_DeviceModel.DeviceName);
            m_DeviceModel.DeviceName = Properties.Resources.DeviceHeader;   // If header should be different than display name.
            m_DeviceModel.DeviceType = deviceType;

            // Register device model wizard pages - set up wizard page
            m_SetupPage = m_DeviceModel.CreatePage(new SetupPage(), Properties.Resources.SamplerSetup, plugIn.Symbol);
            m_SetupPage.Description = Properties.Resources.SetupPageTitle;

            // Register device model wizard pages - sample preparation page
            m_PreparationPage = m_DeviceModel.CreatePage(new PreparationPage(), Properties.Resources.SamplePreparation, plugIn.Symbol);
            m_PreparationPage.Description = Properties.Resources.PrepPageTitle;

            // Both pages are added in this order, so the setup page comes before the preparation
            // page in the wizard.
            m_DeviceModel.WizardPages.Add(m_SetupPage, WizardPageOrder.Device); 
            m_DeviceModel.WizardPages.Add(m_PreparationPage, WizardPageOrder.Device); 

            // Register the Device (Setup) Editor Device View - Normal Edit mode
            IEditorDeviceView editorDeviceView = m_DeviceModel.EditorDeviceViews.Add(EditorViewOrder.DeviceEdit);
            // The same page objects are shared by the wizard and the device view, so enabling or
            // disabling them affects both places.
            editorDeviceView.Pages.Add(m_SetupPage); 
            editorDeviceView.Pages.Add(m_PreparationPage);

            // Changes in injector device selection should enable/disable this plugin.
            plugIn.System.InjectorSubsystem.InjectorDevices.InjectorSelectionChanged += OnInjectorDevicesSelectionChanged;
            // Applies the initial state once, since the selection event only fires on later
            // changes.
            UpdateEnablePlugIn();
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Handles changes in the injector device selection.
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event arguments</param>
        void OnInjectorDevicesSelectionChanged(object sender, EventArgs e)
        {
            UpdateEnablePlugIn();
        }

        #endregion

        #region Private methods

        private void RegisterSystemComponents(IEditorPlugIn plugIn)
        {
            // Register a "Standard Mode" data acquisition channels
            plugIn.System.DataAcquisition.Channels.AddChannelsOfDevice(plugIn.Symbol, AuditLevel.None);

            // Register an injector device
            InjectorDevice = plugIn.System.InjectorSubsystem.InjectorDevices.Add(plugIn.Symbol);
        }

        /// <summary>
        /// Enables or disables the plugin if this injector device we manage is or is not the active
        /// (selected) injector.
        /// </summary>
        private void UpdateEnablePlugIn()
        {
            // Enabled state follows the injector selection: the component and both pages are on
            // only while this plugin's injector is the selected one.
            IEditorComponent editorComponent = m_DeviceModel.Component;

            // Don't change enabled state if in hardware mode.
            if (editorComponent.EditMethod.Mode != EditMode.Hardware)
            {
                // Reference comparison against the device registered in RegisterSystemComponents.
                bool enable = editorComponent.SystemComponent.InjectorSubsystem.InjectorDevices.SelectedInjector == InjectorDevice;

                m_DeviceModel.Component.Enabled = enable;

                m_PreparationPage.Enabled = enable;
                m_SetupPage.Enabled = enable;
            }
        }
        #endregion
    }
}
