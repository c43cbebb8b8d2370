/*
 * Editor page with two heater controls, one for IC cube 1 and one for IC cube 2, bound to cube
 * symbols supplied by the plug-in. Initialize scans the given cubes and sets each control's device
 * name to a cube that exposes the Cube1_TC or Cube2_TC child. It then initializes both controls as
 * sub-devices.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.Torrerix.Help;
using Mivotor.DDK.V2.CommonPages.TemperaturesPage;

namespace Mivotor.DDK.V2.DC3000.EditorPlugIn
{
    public class ICCubesPage
        : UserControl, IInitPage
    {
        /// <summary>
        /// Only the constructor that takes a list sets this field, and Initialize iterates it.
        /// </summary>
        private readonly IList<ISymbol> m_Cubes;

        private IContainer components;
        private TemperatureComponent m_HeaterCube1;
        private TemperatureComponent m_HeaterCube2;

        public ICCubesPage()
        {
            InitializeComponent();
        }

        public ICCubesPage(IList<ISymbol> cubes)
        {
            m_Cubes = cubes;
            InitializeComponent();
        }

        public void Initialize(IPage page, IEditMethod editMethod)
        {
            (page as IPageHelpSupport).TopicId = HelpTopicId.SuppressorTopic;

            // A cube with both children feeds both controls. When several cubes match, the last
            // one wins. A control whose child was not found keeps its previous DeviceName.
            foreach (var cube in m_Cubes)
            {
                if (cube.Child("Cube1_TC") != null)
                {
                    this.m_HeaterCube1.DeviceName = cube.Name;
                }

                if (cube.Child("Cube2_TC") != null)
                {
                    this.m_HeaterCube2.DeviceName = cube.Name;
                }
            }

            this.m_HeaterCube1.InitializeSubDevice(page, editMethod);
            this.m_HeaterCube2.InitializeSubDevice(page, editMethod);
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ICCubesPage));
            this.m_HeaterCube2 = new TemperatureComponent();
            this.m_HeaterCube1 = new TemperatureComponent();
            this.SuspendLayout();
            // 
            // m_HeaterCube2
            // 
            this.m_HeaterCube2.ComponentName = "IC Cube2 Heater";
            this.m_HeaterCube2.DeviceSymbolPath = "Cube2_TC";
            resources.ApplyResources(this.m_HeaterCube2, "m_HeaterCube2");
            this.m_HeaterCube2.Name = "m_HeaterCube2";
            this.m_HeaterCube2.Temperature = "T&emperature";
            this.m_HeaterCube2.UseName = "U&se";
            this.m_HeaterCube2.WaitReadyName = "W&ait/Ready";
            // 
            // m_HeaterCube1
            // 
            this.m_HeaterCube1.ComponentName = "IC Cube1 Heater";
            this.m_HeaterCube1.DeviceSymbolPath = "Cube1_TC";
            resources.ApplyResources(this.m_HeaterCube1, "m_HeaterCube1");
            this.m_HeaterCube1.Name = "m_HeaterCube1";
            this.m_HeaterCube1.Temperature = "&Temperature";
            this.m_HeaterCube1.UseName = "&Use";
            this.m_HeaterCube1.WaitReadyName = "&Wait/Ready";
            // 
            // ICCubesPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.m_HeaterCube2);
            this.Controls.Add(this.m_HeaterCube1);
            this.Name = "ICCubesPage";
            this.ResumeLayout(false);
        }
    }
}
