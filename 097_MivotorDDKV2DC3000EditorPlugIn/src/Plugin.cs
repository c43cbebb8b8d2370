/*
 * Registers the editor plug-in for the DC-3000, DC-5000 and DC-6000 drivers. It adds a column
 * compartment device model with one options page, then an IC cube page and a suppressor device
 * model when such devices exist. Cube and suppressor devices are found by ModelNo in the driver's
 * symbol tree. The DC6000 model numbers are used when the driver ID equals DC-6000, and the
 * DC3000/DC5000 ones for any other ID. The options and cube pages are added to both an editor view
 * and the wizard, while suppressor power-mode pages go only to the wizard.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using Mivotor.Torrerix.DDK.V2.Driver;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;

using Mivotor.DDK.V2.CommonPages.SuppressorPage;
using Mivotor.DDK.V2.DC3000.EditorPlugIn.Properties;

using IPage = Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.IPage;

namespace Mivotor.DDK.V2.DC3000.EditorPlugIn
{
    [DriverID("DC-3000")]
    [DriverID("DC-5000")]
    [DriverID("DC-6000")]
    public class PlugIn: IInitEditorPlugIn
    {
        /// <summary>
        /// The leading // searches the whole symbol tree, not only direct children, for a Device
        /// whose ModelNo property has the given value. The three other constants follow the same
        /// pattern.
        /// </summary>
        private const string SuppressorsXPath = "//Device" +
            "[" +
                "Property[@Name='ModelNo' and @Value='DC3000SRS']" +
            "]";

        private const string Suppressors6000XPath = "//Device" +
            "[" +
                "Property[@Name='ModelNo' and @Value='DC6000SRS']" +
            "]";

        private const string ICCubesXPath = "//Device" +
            "[" +
                "Property[@Name='ModelNo' and @Value='DC5000CUBE']" +
            "]";

        private const string ICCubes6000XPath = "//Device" +
            "[" +
                "Property[@Name='ModelNo' and @Value='DC6000CUBE']" +
            "]";

        public void Initialize(IEditorPlugIn plugIn)
        {
            // DeviceType is built from the DeviceName as it stands right after Add, before the
            // next statement replaces it with the display name. Swapping the two assignments would
            // put the display name into the type text.
            var pumpDeviceModel = plugIn.DeviceModels.Add(plugIn.Symbol, Resources.column_compartment);
            pumpDeviceModel.DeviceType = Resources.DeviceDisplayType
                + ": " + pumpDeviceModel.DeviceName;
            pumpDeviceModel.DeviceName = Resources.DeviceDisplayName;

            var page = pumpDeviceModel.CreatePage(
                new DCOptionsPage(), Resources.PageNameDC, plugIn.Symbol);

            var editorView = pumpDeviceModel.EditorDeviceViews.Add(EditorViewOrder.Devices);
            editorView.Pages.Add(page);
            pumpDeviceModel.WizardPages.Add(page, WizardPageOrder.Devices);

            // The comparison is case-sensitive, so a driver ID that differs only in case uses the
            // DC3000/DC5000 paths.
            bool isDC6000 = string.Compare(plugIn.DriverID, "DC-6000") == 0;

            // DC-3000 and DC-5000 share the DC5000CUBE path.
            IList<ISymbol> coolingCubes = isDC6000 ? plugIn.Symbol.SelectSymbols(ICCubes6000XPath) : plugIn.Symbol.SelectSymbols(ICCubesXPath); 
            // Adding ICCubesPage if we have cooling devices
            if (coolingCubes.Count > 0)
            {
                // The cube page is created only when at least one cube matched, so ICCubesPage
                // receives a non-empty list here.
                var ICCubeViewsPage = pumpDeviceModel.CreatePage(new ICCubesPage(coolingCubes), Resources.CubeTemperature, plugIn.Symbol);
                editorView.Pages.Add(ICCubeViewsPage);
                pumpDeviceModel.WizardPages.Add(ICCubeViewsPage, WizardPageOrder.Devices);
            }

            IList<ISymbol> SuppressorDevices = isDC6000 ? plugIn.Symbol.SelectSymbols(Suppressors6000XPath) : plugIn.Symbol.SelectSymbols(SuppressorsXPath);
            // Adding Suppressor Page if we have suppressor devices
            if (SuppressorDevices.Count > 0)
            {
                // The suppressor device model exists only when at least one suppressor matched.
                // One editor view holds the options pages of all suppressors.
                var suppressorModel = plugIn.DeviceModels.Add(plugIn.Symbol, Resources.suppressor);
                suppressorModel.DeviceType = Resources.DeviceDisplayType
                    + ": " + suppressorModel.DeviceName;
                suppressorModel.DeviceName = Resources.SuppressorDeviceDsiplayName;

                var suppressorEditorView = suppressorModel.EditorDeviceViews.Add(EditorViewOrder.Suppressors);

                foreach (var suppressor in SuppressorDevices)
                {
                    // The suppressor's own name fills the format string, so the power-mode page
                    // and the options page of one suppressor share this title.
                    string pageName = string.Format(Resources.PageNameFormatStringSuppressor, suppressor.Name);
                    // Power Mode will be added to wizard
                    var suppressorPowerMode = suppressor.Child("PowerMode") as INumericProperty;
                    // A power-mode page is added only for a PowerMode property that is numeric and
                    // writeable. It is seeded with the property's online value and is added to the
                    // wizard before this suppressor's options page.
                    if (suppressorPowerMode != null && suppressorPowerMode.Writeable)
                    {
                        var suppressorPowerModePage = suppressorModel.CreatePage(
                            new PowerModePage(suppressorPowerMode.OnlineValue, false, false),
                            pageName,
                            suppressor);
                        suppressorModel.WizardPages.Add(suppressorPowerModePage, WizardPageOrder.Suppressors);
                    }

                    // Suppressor Options
                    var suppressorOptions = new SuppressorOptionsPage(true);

                    // Add Page to Wizard and Editor
                    var SuppressorWizardPage = suppressorModel.CreatePage(suppressorOptions, pageName, suppressor);
                    // The same page object is registered in both the wizard and the suppressor
                    // editor view.
                    suppressorModel.WizardPages.Add(SuppressorWizardPage, WizardPageOrder.Suppressors);
                    suppressorEditorView.Pages.Add(SuppressorWizardPage);
                }
            }
        }
    }
}
