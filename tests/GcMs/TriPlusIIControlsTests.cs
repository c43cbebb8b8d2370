using System;
using System.IO;
using System.Linq;
using Brimerel.TriPlusII.Controls;
using Brimerel.TriPlusII.DataObjects;
using Brimerel.TriPlusII.Utilities;
using Xunit;

namespace GcMs.Tests
{
    // The TriPlus II autosampler's method pages (058): the template list, and a page checking the method's modules
    // against the connected sampler.
    public class TriPlusIIControlsTests
    {
        [Fact]
        public void TemplatesOfTheWorkingModeAreListedAndOnlyUserTemplatesMayBeDeleted()
        {
            string config = Path.Combine(Path.GetTempPath(), "triplus-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config);
            string system = GenericUtilities.GetSystemTemplatePath("Standard");
            string user = GenericUtilities.GetUserTemplatePath("Standard");
            Directory.CreateDirectory(system);
            Directory.CreateDirectory(user);
            File.WriteAllText(Path.Combine(system, "Liquid" + GenericUtilities.TemplateExt), "");
            File.WriteAllText(Path.Combine(user, "My liquid" + GenericUtilities.TemplateExt), "");
            File.WriteAllText(Path.Combine(user, "notes.txt"), "");
            try
            {
                var control = new TemplateCtrl { IsStandardTemplateOnly = false };
                Assert.NotEqual(IntPtr.Zero, control.ListTemplate.Handle); // the list keeps its selection once it has its window
                control.SetData(new TriPlusIIMethodData { WorkingMode = eWorkingMode.Standard });

                Assert.Equal(4, control.ListTemplate.Items.Count); // a headline each for the system and the user templates
                Assert.Equal(Path.Combine(system, "Liquid.tpl"), control.GetData());
                Assert.False(control.IsTemplateCanBeDeleted());
                control.ListTemplate.Items.Cast<System.Windows.Forms.ListViewItem>().Single(item => item.SubItems[1].Text == "My liquid").Selected = true;
                Assert.Equal(Path.Combine(user, "My liquid.tpl"), control.GetData());
                Assert.True(control.IsTemplateCanBeDeleted());
            }
            finally
            {
                Directory.Delete(Path.GetDirectoryName(system), true);
                Directory.Delete(config, true);
            }
        }

        [Fact]
        public void ModulesOfTheChosenTemplateAreShownInThePageOfItsTechnique()
        {
            string system = GenericUtilities.GetSystemTemplatePath("Standard");
            Directory.CreateDirectory(system);
            var template = new TriPlusIIMethodData();
            template.MethodObjects.InjectorPortA_Module = new InjectorModule { Name = "Liquid 2", Type = eInjectorType.Liquid };
            using (var writer = new StreamWriter(Path.Combine(system, "Liquid" + GenericUtilities.TemplateExt)))
                new System.Xml.Serialization.XmlSerializer(typeof(TriPlusIIMethodData)).Serialize(writer, template);
            try
            {
                var data = new TriPlusIIMethodData();
                data.Configuration.TriPlusType = eTriPlusType.TriPlus100;
                data.InstrumentObjects.Injectors.Add(new InjectorModule { Name = "Liquid 1", Type = eInjectorType.Liquid });
                data.InstrumentObjects.Injectors.Add(new InjectorModule { Name = "Liquid 2", Type = eInjectorType.Liquid });
                var control = new SelectModulesCtrl2();
                control.SetData(data);

                TriPlusIIMethodData result = null;
                control.GetData(ref result);
                Assert.Equal("Liquid 2", result.MethodObjects.InjectorPortA_Module.Name);
                Assert.Equal(eWorkingMode.LS100_1Drawer, result.WorkingMode);
                Assert.Same(data.InstrumentObjects, result.InstrumentObjects);
            }
            finally
            {
                Directory.Delete(Path.GetDirectoryName(system), true);
            }
        }

        [Fact]
        public void WashStationOfTheMethodMustBeOnTheConnectedSampler()
        {
            var data = new TriPlusIIMethodData { WorkingMode = eWorkingMode.Standard, IsConnected = true };
            data.InstrumentObjects.WashStations.Add(new WashStationModule { Name = "Wash 2", Type = eModuleWashStationType.Liquid });
            data.MethodObjects.PreWashStation_Module = new WashStationModule { Name = "Wash 1", Type = eModuleWashStationType.Liquid };
            data.PreWashData.WashStation.Name = "Wash 1";
            var page = new LiquidMethodConfigurationCtrl();
            page.SetData(data);

            string message = string.Empty;
            Assert.False(page.ValidateData(false, ref message));
            Assert.Equal("The wash station the method uses is not installed on the sampler for wash station", message);

            data.PreWashData.WashStation.Name = "Wash 2";
            Assert.True(page.ValidateData(false, ref message));
        }

        private class ModulePage : MethodBaseCtrl
        {
            public Brimerel.GCMS.Controls.ColoredComboBox Box = new Brimerel.GCMS.Controls.ColoredComboBox();

            public void Select(string value) { SetSelectedIndex(ref Box, value); }
        }

        [Fact]
        public void ANameThatNoEntryShowsSelectsNoneAndNotTheLastModule()
        {
            var page = new ModulePage();
            MethodConfigurationUtility.SetupCombobox(ref page.Box, new InjectorModule(), null,
                new Module[] { new InjectorModule { Name = "Liquid 1" }, new InjectorModule { Name = "Liquid 2" } });
            page.Select("Liquid 3");
            Assert.Equal(0, page.Box.SelectedIndex);
        }
    }
}
