/*
 * Builds an editor page with three shared temperature controls (column, compartment and reaction
 * coil heater) and links each one to a heater device under the page's component symbol. Heater
 * devices are the Device children that carry a TemperatureSet property. They are sorted first by
 * an explicit DeviceType string, and only when none has one, by the child symbols they expose. The
 * device names that result are passed to each control's Initialize. A name stays empty where no
 * device matched. The constructor runs InitializeComponent, so the controls exist before
 * Initialize uses them.
 */
using System.ComponentModel;
using System.Windows.Forms;

using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.Torrerix.Help;
using Mivotor.DDK.V2.CommonPages.TemperaturesPage;

namespace Mivotor.DDK.V2.DC3000.EditorPlugIn
{
    public class DCOptionsPage : UserControl, IInitPage
    {
        /// <summary>
        /// Used as a relative path, this selects the Device children of the symbol it is run
        /// against that have a property named TemperatureSet.
        /// </summary>
        private const string HeaterDeviceXPath = "Device[" +
                                                "Property[@Name='TemperatureSet']" +
                                                "]";

        private IContainer components;
        private SharedTemperatureCompoment ColumnTC;
        private SharedTemperatureCompoment CompartmentTC;
        private SharedTemperatureCompoment CoilHeaterTC;

        public DCOptionsPage()
        {
            InitializeComponent();
        }

        public void Initialize(IPage page, IEditMethod editMethod)
        {
            // Each name stays empty when no heater maps to that control, and the empty name is
            // still passed to the control below.
            var columnDevice = string.Empty;
            var compartmentDevice = string.Empty;
            var coilHeaterDevice = string.Empty;

            (page as IPageHelpSupport).TopicId = HelpTopicId.SuppressorTopic;

            // Any heater with a string DeviceType sets this flag, even one whose value matches
            // neither case below. A single such device turns off the fallback based on child
            // symbols for all heaters.
            var isHeaterExplicitlyDefined = false;
            var heaterDevices = page.Component.Symbol.SelectSymbols(HeaterDeviceXPath);
            foreach (var heaterDevice in heaterDevices)
            {
                var typeProperty = heaterDevice.Child("DeviceType") as IStringProperty;
                if (typeProperty != null)
                {
                    // A later heater of the same type overwrites the earlier name, so the last
                    // match wins.
                    if (typeProperty.Value == "Compartment_TC")
                    {
                        compartmentDevice = heaterDevice.Name;
                    }
                    else if (typeProperty.Value == "Column_TC")
                    {
                        columnDevice = heaterDevice.Name;
                    }
                    isHeaterExplicitlyDefined = true;
                }
            }
            // This pass sorts heaters by their child symbols. FanOnStatus takes precedence over
            // HeatsinkTemperature, and a heater with neither becomes the coil heater. The coil
            // heater name can only be set here, never in the typed pass above.
            if(!isHeaterExplicitlyDefined)
            {
                foreach(var heaterDevice in heaterDevices)
                {
                    if (heaterDevice.Child("FanOnStatus")!= null)
                    {
                        compartmentDevice = heaterDevice.Name;
                    }
                    else if (heaterDevice.Child("HeatsinkTemperature") != null)
                    {
                        columnDevice = heaterDevice.Name;
                    }
                    else
                    {
                        coilHeaterDevice = heaterDevice.Name;
                    }
                }
            }
            ColumnTC.Initialize(page, editMethod, columnDevice);
            CompartmentTC.Initialize(page, editMethod, compartmentDevice);
            CoilHeaterTC.Initialize(page, editMethod, coilHeaterDevice);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DCOptionsPage));
            this.CoilHeaterTC = new SharedTemperatureCompoment();
            this.CompartmentTC = new SharedTemperatureCompoment();
            this.ColumnTC = new SharedTemperatureCompoment();
            this.SuspendLayout();
            // 
            // CoilHeaterTC
            // 
            this.CoilHeaterTC.ComponentName = "React&ion Coil Heater";
            this.CoilHeaterTC.DeviceSymbolPath = "ReactionCoilHeater";
            resources.ApplyResources(this.CoilHeaterTC, "CoilHeaterTC");
            this.CoilHeaterTC.Name = "CoilHeaterTC";
            this.CoilHeaterTC.Temperature = "Tem&perature";
            this.CoilHeaterTC.UseName = "Us&e";
            this.CoilHeaterTC.WaitReadyName = "Wait/&Ready";
            // 
            // CompartmentTC
            // 
            this.CompartmentTC.ComponentName = "C&ompartment";
            this.CompartmentTC.DeviceSymbolPath = "Compartment_TC";
            resources.ApplyResources(this.CompartmentTC, "CompartmentTC");
            this.CompartmentTC.Name = "CompartmentTC";
            this.CompartmentTC.Temperature = "Te&mperature";
            this.CompartmentTC.UseName = "U&se";
            this.CompartmentTC.WaitReadyName = "W&ait/Ready";
            // 
            // ColumnTC
            // 
            this.ColumnTC.ComponentName = "&Column";
            this.ColumnTC.DeviceSymbolPath = "Column_TC";
            resources.ApplyResources(this.ColumnTC, "ColumnTC");
            this.ColumnTC.Name = "ColumnTC";
            this.ColumnTC.Temperature = "&Temperature";
            this.ColumnTC.UseName = "&Use";
            this.ColumnTC.WaitReadyName = "&Wait/Ready";
            // 
            // DCOptionsPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.CoilHeaterTC);
            this.Controls.Add(this.CompartmentTC);
            this.Controls.Add(this.ColumnTC);
            this.Name = "DCOptionsPage";
            this.ResumeLayout(false);
        }
    }
}
