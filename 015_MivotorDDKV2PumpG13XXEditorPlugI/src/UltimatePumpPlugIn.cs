/*
 * Editor plug-in for the G1310, G1311 and G1312 model numbers. Initialize first registers the pump
 * with the system subsystems. It then builds the general page, a model-specific options page and
 * the flow/gradient page, and adds them in that order to both the method editor view and the
 * wizard. The pump description created during registration is kept in a field and passed to the
 * gradient page, so registration must run before that page is built.
 */
using System;
using System.Windows.Forms;
using Mivotor.Torrerix.DDK.V2.Driver;
using Mivotor.Torrerix.DDK.V2.Symbols;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.DDK.V2.PumpG13XX.EditorPlugIn.Properties;

namespace Mivotor.DDK.V2.PumpG13XX.EditorPlugIn
{
    [DriverID(ModelNo.G1310)]
    [DriverID(ModelNo.G1311)]
    [DriverID(ModelNo.G1312)]
    public class UltimatePumpPlugIn : IInitEditorPlugIn
    {
        /// <summary>
        /// Set by RegisterSystemComponents and null until then.
        /// </summary>
        IPumpDescription m_PumpDescription;

        public void Initialize(IEditorPlugIn plugIn)
        {
            RegisterSystemComponents(plugIn);
            IDeviceModel deviceModel = plugIn.DeviceModels.Add(plugIn.Symbol, DeviceIcon.Pump);

            IPage pumpPage = deviceModel.CreatePage(new PumpGeneralPage(), Resources.PageCaptionGeneralSettings, plugIn.Symbol);

            IPage optionPage = null;

            // G1310 and G1311 get the LPG options page, and G1312 gets the HPG page with a literal
            // caption. Any other driver ID leaves optionPage null, and the page is then skipped
            // below.
            if( plugIn.DriverID.Equals( ModelNo.G1310, StringComparison.InvariantCulture ) ||
                plugIn.DriverID.Equals( ModelNo.G1311, StringComparison.InvariantCulture ) )
            {
            optionPage = deviceModel.CreatePage( new LPGOptionsPage(), 
                Resources.PageCaptionOptions, plugIn.Symbol );
            }
            else if( plugIn.DriverID.Equals( ModelNo.G1312, StringComparison.InvariantCulture ))
            {
                optionPage = deviceModel.CreatePage( new HPGOptionsPage(),
                "Options", plugIn.Symbol );
            }

            var flowGradientPage = new PumpGradientPage( m_PumpDescription );
            flowGradientPage.CreateDefaultGradient = true;
            IPage gradientPage = deviceModel.CreatePage( flowGradientPage,
                Resources.PageCaptionFlowGradient,
                plugIn.Symbol );

            IEditorDeviceView editorView = deviceModel.EditorDeviceViews.Add( EditorViewOrder.EditPumpMethod );
            editorView.Pages.Add( pumpPage );
            if( optionPage != null )
            {
                editorView.Pages.Add( optionPage );
            }
            editorView.Pages.Add( gradientPage );
            // The flow/gradient page opens first in the editor even though it is added last.
            editorView.DefaultPage = gradientPage;

            deviceModel.WizardPages.Add( pumpPage, WizardPageOrder.GeneralPumpPage );
            if( optionPage != null )
            {
                deviceModel.WizardPages.Add( optionPage, WizardPageOrder.GeneralPumpPage );
            }
            deviceModel.WizardPages.Add( gradientPage, WizardPageOrder.GeneralPumpPage );
        }

        void RegisterSystemComponents(IEditorPlugIn plugIn)
        {
            // The description is built from the plug-in symbol cast to IDevice and then registered
            // as a pump. The same symbol is also added as a source of data-acquisition channels
            // and as a ready-for-inject device.
            m_PumpDescription = plugIn.System.PumpSubsystem.CreatePumpDescription( plugIn.Symbol as IDevice );
            plugIn.System.PumpSubsystem.Pumps.Add( m_PumpDescription );
            plugIn.System.DataAcquisition.Channels.AddChannelsOfDevice( plugIn.Symbol );
            plugIn.System.InjectorSubsystem.ReadyForInjectDevices.Add( plugIn.Symbol );
        }

    }
}
