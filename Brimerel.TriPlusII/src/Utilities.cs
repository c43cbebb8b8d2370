namespace Brimerel.TriPlusII.Utilities
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Resources;
    using System.Windows.Forms;
    using Brimerel.GCMS.Controls;
    using Brimerel.TriPlusII.DataObjects;

    /// <summary>The sampler's texts (Strings.resx).</summary>
    public static class ResourceUtility
    {
        private static readonly ResourceManager s_Resources = new ResourceManager("Brimerel.TriPlusII.Utilities.Strings", typeof(ResourceUtility).Assembly);

        /// <summary>The text of the key; the key itself when there is no such text.</summary>
        public static string GetString(string key)
        {
            return s_Resources.GetString(key) ?? key;
        }
    }

    public static class LogUtility
    {
        public static void LogError(Exception exception)
        {
            Trace.WriteLine("TriPlusII: " + exception);
        }

        public static void LogMessage(string message)
        {
            Trace.WriteLine("TriPlusII: " + message);
        }
    }

    public static class FileUtility
    {
        public static void DeleteFile(string path)
        {
            File.Delete(path);
        }
    }

    public static class EnumToStringUtility
    {
        /// <summary>The text of an enum value (resource "Enum_&lt;value&gt;"), else its name.</summary>
        public static string EnumToString(Enum value)
        {
            string key = "Enum_" + value;
            string text = ResourceUtility.GetString(key);
            return text == key ? value.ToString() : text;
        }
    }

    public static class GenericUtilities
    {
        /// <summary>The extension of method template files.</summary>
        public const string TemplateExt = ".tpl";

        public static string GetDeviceName(eTriPlusType type)
        {
            return ResourceUtility.GetString("DeviceName_" + type);
        }

        /// <summary>The folder of the templates shipped with the sampler for a working mode (Templates/&lt;mode&gt; beside the
        /// assembly).</summary>
        public static string GetSystemTemplatePath(string workingMode)
        {
            return Path.Combine(Path.GetDirectoryName(typeof(GenericUtilities).Assembly.Location), "Templates", workingMode);
        }

        /// <summary>The folder of the user's own templates for a working mode.</summary>
        public static string GetUserTemplatePath(string workingMode)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TriPlusII", "Templates", workingMode);
        }
    }

    /// <summary>A combo box whose text must be one of its entries.</summary>
    public class AutoCompleteComboBox : ComboBox
    {
        /// <summary>The index of the entry the text names; -1 when it names none.</summary>
        public int ValidateData(ComboBox comboBox, string text)
        {
            return comboBox.FindStringExact(text);
        }
    }

    /// <summary>Fills the module boxes of the method pages and checks the modules a method uses against the sampler.</summary>
    public static class MethodConfigurationUtility
    {
        /// <summary>Lists none (the empty module <paramref name="none"/>) and the sampler's modules; a module the method uses
        /// that the sampler lacks is listed as well, so the method still shows it.</summary>
        public static void SetupCombobox(ref ColoredComboBox comboBox, Module none, Module selected, Module[] modules)
        {
            comboBox.Items.Clear();
            comboBox.Items.Add(new ColoredComboBoxItem(none.ModuleID(), none));
            foreach (Module module in modules)
                comboBox.Items.Add(new ColoredComboBoxItem(module.ModuleID(), module));
            if (selected != null && !string.IsNullOrEmpty(selected.Name) && !modules.Any(module => module.ModuleID() == selected.ModuleID()))
                comboBox.Items.Add(new ColoredComboBoxItem(selected.ModuleID(), selected));
        }

        public static void SetupComboboxSyringe(ref ColoredComboBox comboBox, SyringeModule none, Module selected, TriPlusIIMethodData data)
        {
            SetupCombobox(ref comboBox, none, selected, data.InstrumentObjects.Syringes.ToArray());
        }

        /// <summary>On a connected sampler the chosen syringe must be installed.</summary>
        public static bool ValidateSyringe(TriPlusIIMethodData data, SyringeModule syringe, ref string errMsg)
        {
            if (!data.IsConnected || syringe == null || string.IsNullOrEmpty(syringe.Name) || data.InstrumentObjects.Syringes.Any(module => module.ModuleID() == syringe.ModuleID()))
                return true;
            return Fail(data, ResourceUtility.GetString("ConfigurationCtrl_MissingModuleSyringe"), ref errMsg);
        }

        /// <summary>Takes the chosen station into the method (override), or, on a connected sampler, checks that the
        /// station the method names is installed.</summary>
        public static bool ValidateWashStation(TriPlusIIMethodData data, ref ColoredComboBox comboBox, ref StationData station, string purpose, bool isOverride, ref string errMsg)
        {
            var chosen = comboBox.SelectedItem == null ? null : comboBox.SelectedItem.Tag as Module;
            if (isOverride)
            {
                station.Name = chosen == null ? null : chosen.Name;
                return true;
            }
            if (!comboBox.Enabled || !data.IsConnected || string.IsNullOrEmpty(station.Name))
                return true;
            string name = station.Name;
            if (data.InstrumentObjects.WashStations.Any(module => module.Name == name))
                return true;
            return Fail(data, ResourceUtility.GetString("ConfigurationCtrl_MissingModuleWashStation") + purpose, ref errMsg);
        }

        /// <summary>The internal standard comes from a wash station (Internal) or, with none chosen, from a tray (External);
        /// on a connected sampler the station must be installed.</summary>
        public static bool ValidateWashStationForIntStd(TriPlusIIMethodData data, ref ColoredComboBox comboBox, ref TrayType trayType, string purpose, bool isOverride, ref string errMsg)
        {
            var chosen = comboBox.SelectedItem == null ? null : comboBox.SelectedItem.Tag as WashStationModule;
            if (isOverride)
            {
                trayType = chosen == null || chosen.Type == eModuleWashStationType.None ? TrayType.External : TrayType.Internal;
                return true;
            }
            if (trayType != TrayType.Internal || !comboBox.Enabled || !data.IsConnected || chosen == null || string.IsNullOrEmpty(chosen.Name)
                || data.InstrumentObjects.WashStations.Any(module => module.Name == chosen.Name))
                return true;
            return Fail(data, ResourceUtility.GetString("ConfigurationCtrl_MissingModuleWashStation") + purpose, ref errMsg);
        }

        /// <summary>The message goes back to the caller that asked for it, else into a message box.</summary>
        private static bool Fail(TriPlusIIMethodData data, string message, ref string errMsg)
        {
            if (errMsg == null)
                MessageBox.Show(message, GenericUtilities.GetDeviceName(data.Configuration.TriPlusType), MessageBoxButtons.OK, MessageBoxIcon.Error);
            else
                errMsg = message;
            return false;
        }
    }
}
