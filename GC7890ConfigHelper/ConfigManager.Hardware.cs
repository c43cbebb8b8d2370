/*
 * Rebuilds the driver's working configuration from what a GC reports. The document is reset to the
 * default configuration. Then, for each present injector, inlet, detector, column, aux EPC
 * channel, PCM and valve, AddDevice clones a Device element from a template, and the DeviceConfig
 * wrappers fill it in. CreateConfigObjectsFromXmlDocument runs once before the main device and
 * oven are edited and again after every device is added, so the sampler is edited through wrappers
 * built over the final document. SetDetectorTypes later moves detector types between the driver's
 * plain names and the dialog's _EPC names.
 */
using System.Xml;
using Agilent.Analytical.WS7890.Client;
using GC7890Client;

namespace GC7890ConfigHelper
{
    public partial class ConfigManager
    {
        /// <summary>
        /// Makes the configuration of what the GC reports it has (its effective configuration): the devices
        /// come from the default configuration's templates, with the GC's types, models and positions.
        /// </summary>
        public void CreateConfigFromHardware(GC_Configuration hardware)
        {
            // Every device below is added on top of the default configuration's XML, and the
            // templates that AddDevice clones are looked up in that document.
            SetXmlDriverConfig(DefaultConfiguration().OuterXml);
            // Missing Fixed or Variable parts become empty objects, so the loops below, which
            // check each array for null, simply add nothing.
            FixedConfiguration fixedCfg = hardware.Fixed ?? new FixedConfiguration();
            VariableConfiguration variable = hardware.Variable ?? new VariableConfiguration();

            // Wrappers must exist before GetMainDeviceConfig and GetOvenConfig can be used.
            CreateConfigObjectsFromXmlDocument();
            MainDeviceExtendedConfig main = GetMainDeviceConfig().ExtendedConfiguration;
            // KPA gives "kPa" and BAR gives "bar". Every other value, including unknown ones,
            // falls back to "psi", the same default that MainDeviceExtendedConfig.PressureUnit
            // reads.
            switch (variable.PressureUnits)
            {
                case PressureUnitsEnum.KPA: main.PressureUnit = "kPa"; break;
                case PressureUnitsEnum.BAR: main.PressureUnit = "bar"; break;
                default: main.PressureUnit = "psi"; break;
            }
            if (variable.Oven != null)
            {
                // An UNKNOWN cryo is stored as "NONE"; any other value is stored as its enum name.
                GetOvenConfig().ExtendedConfiguration.CryoType = variable.Oven.Cryo == CryoTypeID.UNKNOWN ? "NONE" : variable.Oven.Cryo.ToString();
                // Only a positive reported maximum replaces the template's value; 0 keeps it.
                if (variable.Oven.MaximumTemperature > 0)
                    GetOvenConfig().ExtendedConfiguration.MaxTemperature = variable.Oven.MaximumTemperature;
            }

            ALSFixedInfo als = fixedCfg.ALS ?? new ALSFixedInfo();
            bool samplerPresent = als.Controller != null && als.Controller.Present;
            // The sampler device is always kept. It uses the G4514A template only when a present
            // controller reports that model; otherwise it uses G3430A, even when no sampler is
            // there. Whether it counts as installed is decided after the second wrapper rebuild.
            XmlElement sampler = AddDevice("Sampler", samplerPresent && als.Controller.Model == "G4514A" ? "G4514A" : "G3430A");
            AddInjector("Front", als.FrontInjector);
            AddInjector("Back", als.BackInjector);

            // At most two inlets are read, and the array slot, not the count of present inlets,
            // gives the location. A present inlet in slot 1 alone is still "Back".
            for (int i = 0; fixedCfg.Inlet != null && i < fixedCfg.Inlet.Length && i < 2; i++)
            {
                if (fixedCfg.Inlet[i] == null || !fixedCfg.Inlet[i].Present)
                    continue;
                string location = i == 0 ? "Front" : "Back";
                // The enum name is the template type. AddDevice falls back to the "default"
                // template if no template has this name.
                string type = fixedCfg.Inlet[i].TypeID.ToString();
                InletConfig inlet = new InletConfig(AddDevice("Inlet", type));
                inlet.ExtendedConfiguration.DeviceName = location + "Inlet";
                inlet.ExtendedConfiguration.Location = location;
                inlet.ExtendedConfiguration.TypeID = type;
                inlet.ExtendedConfiguration.Installed = true;
                inlet.FixedConfiguration.TypeID = fixedCfg.Inlet[i].TypeID;
                inlet.FixedConfiguration.ConfiguredForGC = true;
                // The Heater part element is created on first access if the template lacks it.
                inlet.HeaterConfiguration.ExtendedConfiguration.Installed = true;
                inlet.HeaterConfiguration.FixedConfiguration.ConfiguredForGC = true;
            }

            // At most four detectors are read. The name and channels come from the slot index, so
            // a lone detector in slot 2 becomes "GC_3" with channels 4 and 5.
            for (int i = 0; fixedCfg.Detector != null && i < fixedCfg.Detector.Length && i < 4; i++)
            {
                if (fixedCfg.Detector[i] == null || !fixedCfg.Detector[i].Present)
                    continue;
                DeviceTypeID typeID = fixedCfg.Detector[i].TypeID;
                string name = "GC_" + (i + 1);
                DetectorConfig detector = new DetectorConfig(AddDevice("Detector", typeID.ToString()));
                detector.ExtendedConfiguration.DeviceName = name;
                detector.ExtendedConfiguration.Location = GC789DetectorInfo.LocationStrOf(i);
                // the driver's detector type (FID for FID_EPC); the EPC module is the EPC configuration below
                detector.ExtendedConfiguration.TypeID = (DeviceTypeID)System.Enum.Parse(typeof(DeviceTypeID), typeID.ToString().Replace("_EPC", ""));
                detector.ExtendedConfiguration.Installed = true;
                // Each detector owns two consecutive channel numbers: slot i gets 2i and 2i+1, so
                // slot 1 gets 2 and 3.
                detector.ExtendedConfiguration.ChannelRef_0 = 2 * i;
                detector.ExtendedConfiguration.ChannelRef_1 = 2 * i + 1;
                detector.FixedConfiguration.TypeID = typeID;
                detector.FixedConfiguration.ConfiguredForGC = true;
                // The EPC part counts as installed exactly when the reported type name contains
                // "EPC".
                bool epc = typeID.ToString().Contains("EPC");
                detector.EPCConfig.ExtendedConfiguration.Installed = epc;
                detector.EPCConfig.FixedConfiguration.ConfiguredForGC = epc;

                // One ChannelInfo device per detector, using the stripped type's template. Its id
                // is the first of the detector's channel pair and its port is 10000 plus that id,
                // so slot 3 gives id 6 and port 10006.
                ChannelInfoConfig channel = new ChannelInfoConfig(AddDevice("ChannelInfo", typeID.ToString().Replace("_EPC", "")));
                channel.ExtendedConfiguration.DeviceName = name;
                channel.ExtendedConfiguration.ChannelInfoID = 2 * i;
                channel.ExtendedConfiguration.Port = 10000 + 2 * i;
                channel.ExtendedConfiguration.Installed = true;
                channel.FixedConfiguration.ConfiguredForGC = true;
                channel.HeaterConfiguration.ExtendedConfiguration.Installed = true;
                channel.HeaterConfiguration.FixedConfiguration.ConfiguredForGC = true;
            }

            // Every array entry gets a column, null entries included, with index i and the name
            // Column(i+1).
            for (int i = 0; variable.Column != null && i < variable.Column.Length; i++)
            {
                ColumnConfig column = new ColumnConfig(AddDevice("Column", "default"));
                SetIndexed(column.ExtendedConfiguration, i, "Column" + (i + 1));
            }
            for (int apc = 0; variable.APC != null && apc < variable.APC.Length; apc++)
            {
                for (int channel = 0; variable.APC[apc] != null && variable.APC[apc].Channel != null && channel < variable.APC[apc].Channel.Length; channel++)
                {
                    AuxEPCConfig aux = new AuxEPCConfig(AddDevice("AuxEPC", "default"));
                    // The index packs three channels per module: module 1, channel 2 gives index 5
                    // and the name AuxPress6.
                    SetIndexed(aux.ExtendedConfiguration, 3 * apc + channel, "AuxPress" + (3 * apc + channel + 1));
                    aux.FixedConfiguration.TypeID = DeviceTypeID.AuxEPC;
                    aux.FixedConfiguration.ConfiguredForGC = true;
                }
            }
            for (int i = 0; variable.PCM != null && i < variable.PCM.Length; i++)
            {
                AuxPCMConfig pcm = new AuxPCMConfig(AddDevice("AuxPCM", "default"));
                SetIndexed(pcm.ExtendedConfiguration, i, "PCM" + (i + 1));
                pcm.FixedConfiguration.TypeID = DeviceTypeID.PCM;
                pcm.FixedConfiguration.ConfiguredForGC = true;
            }
            // Null, UNKNOWN and NONE valves are skipped but keep their slot. A valve in slot 2
            // stays index 2 and "Valve3" even when earlier slots are empty.
            for (int i = 0; variable.Valve != null && i < variable.Valve.Length; i++)
            {
                if (variable.Valve[i] == null || variable.Valve[i].Type == ValveType.UNKNOWN || variable.Valve[i].Type == ValveType.NONE)
                    continue;
                ValveConfig valve = new ValveConfig(AddDevice("Valve", "default"));
                SetIndexed(valve.ExtendedConfiguration, i, "Valve" + (i + 1));
                valve.ExtendedConfiguration.Type = variable.Valve[i].Type;
            }

            // Rebuilds the wrappers over the document that now holds all added devices, before the
            // sampler is edited.
            CreateConfigObjectsFromXmlDocument();
            SamplerConfig samplerConfig = GetSamplerConfig();
            // With no controller the default sampler stays in the list but is marked not
            // installed, and its controller settings are left as they were.
            samplerConfig.ExtendedConfiguration.Installed = samplerPresent;
            if (samplerPresent)
            {
                samplerConfig.ExtendedConfiguration.Model = als.Controller.Model;
                samplerConfig.ControllerConfiguration.ExtendedConfiguration.Installed = true;
                samplerConfig.ControllerConfiguration.ExtendedConfiguration.Model = als.Controller.Model;
                samplerConfig.ControllerConfiguration.FixedConfiguration.Model = als.Controller.Model;
                samplerConfig.ControllerConfiguration.FixedConfiguration.ConfiguredForGC = true;
            }
            ALSTrayInfo tray = als.Tray;
            // A tray counts only with a present sampler. Otherwise its models are cleared to ""
            // and Positions keeps the template's value.
            bool trayPresent = samplerPresent && tray != null && tray.Present;
            samplerConfig.TrayConfiguration.ExtendedConfiguration.Installed = trayPresent;
            samplerConfig.TrayConfiguration.ExtendedConfiguration.InstallRequest = trayPresent;
            samplerConfig.TrayConfiguration.FixedConfiguration.ConfiguredForGC = trayPresent;
            samplerConfig.TrayConfiguration.ExtendedConfiguration.Model = trayPresent ? tray.Model : "";
            samplerConfig.TrayConfiguration.FixedConfiguration.Model = trayPresent ? tray.Model : "";
            if (trayPresent)
                samplerConfig.TrayConfiguration.ExtendedConfiguration.Positions = tray.Positions;
        }

        /// <summary>
        /// Gives each detector the type of the configuration dialog (withEPC: FID_EPC for an FID whose EPC module is
        /// installed; the dialog installs the EPC module of a type that names it) or of the driver's devices (FID).
        /// </summary>
        public void SetDetectorTypes(bool withEPC)
        {
            // Runs over the wrappers built by the last CreateConfigObjectsFromXmlDocument call.
            foreach (DetectorConfig detector in GetDetectorConfig())
            {
                DeviceTypeID type;
                // Stripping first makes the call idempotent: FID and FID_EPC both start from FID.
                string name = detector.ExtendedConfiguration.TypeID.ToString().Replace("_EPC", "");
                // With withEPC true and the EPC part installed, FID becomes FID_EPC; otherwise it
                // stays FID. If name+"_EPC" is no DeviceTypeID member, TryParse fails and the type
                // is left unchanged.
                if (System.Enum.TryParse(withEPC && detector.EPCConfig.ExtendedConfiguration.Installed ? name + "_EPC" : name, out type))
                    detector.ExtendedConfiguration.TypeID = type;
            }
        }

        /// <summary>
        /// Absent or null injectors add nothing. The reported model doubles as the template type,
        /// and TurretMaxSamples overwrites the template only when positive.
        /// </summary>
        private void AddInjector(string location, ALSInjectorInfo info)
        {
            if (info == null || !info.Present)
                return;
            InjectorConfig injector = new InjectorConfig(AddDevice("Injector", info.Model));
            injector.ExtendedConfiguration.DeviceName = location + "Injector";
            injector.ExtendedConfiguration.Location = location;
            injector.ExtendedConfiguration.Installed = true;
            injector.ExtendedConfiguration.Model = info.Model;
            if (info.TurretMaxSamples > 0)
                injector.ExtendedConfiguration.TurretMaxSamples = info.TurretMaxSamples;
            injector.FixedConfiguration.Model = info.Model;
            injector.FixedConfiguration.ConfiguredForGC = true;
            injector.FixedConfiguration.Mounted = true;
        }

        /// <summary>
        /// Used for devices that are identified by a zero-based index and a one-based name, for
        /// example index 0 with "Column1".
        /// </summary>
        private static void SetIndexed(ExtendedConfig config, int index, string name)
        {
            config.Index = index;
            config.DeviceName = name;
            config.Installed = true;
        }

        /// <summary>
        /// Adds a device of the given kind made from its template for the type (a device already in the list,
        /// as the sampler of the default configuration, is taken over instead).
        /// </summary>
        private XmlElement AddDevice(string deviceName, string type)
        {
            // The list element is named after the device kind plus "List", for example InletList.
            // If it is missing, list is null and the next line throws.
            XmlNode list = m_Doc.SelectSingleNode("//Driver/WorkingConfiguration/" + deviceName + "List");
            XmlElement device = list.SelectSingleNode("Device[@name='" + deviceName + "']") as XmlElement;
            // Only the Sampler is taken over when it already exists. Every other kind always gets
            // a new clone, so each call adds one more device.
            if (device == null || deviceName != "Sampler")
            {
                // If neither the named template nor the "default" one exists, template is null and
                // CloneNode throws.
                XmlElement template = FindTemplate(m_Doc, deviceName, type) ?? FindTemplate(m_Doc, deviceName, "default");
                device = (XmlElement)list.AppendChild(template.CloneNode(true));
                device.RemoveAttribute("InitializationType");
            }
            // The requested type is written even when the default template was used, so
            // InitializationType reports the asked-for type.
            device.SetAttribute("type", type);
            return device;
        }
    }
}
