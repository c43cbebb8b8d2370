/*
 * Wraps Device elements of the driver's working configuration, or named child parts of them, in
 * typed objects. A top-level wrapper keeps its element. A part wrapper, such as a sampler's
 * Controller or Tray, a detector's EPC or a heater, keeps only its parent and part name and finds
 * or creates its child element whenever Node is read. Each concrete class pairs its element with
 * an Extended and a Fixed parameter set, plus any part wrappers, all built in its constructor. The
 * setting classes reach the XML through Node.
 */
using System.Xml;

namespace GC7890ConfigHelper
{
    /// <summary>
    /// One device of the driver configuration: a &lt;Device name="..." type="..."&gt; element of the working
    /// configuration, or a part of one (the sampler's controller and tray, a detector's EPC, a heater).
    /// </summary>
    public abstract class DeviceConfig
    {
        /// <summary>
        /// Set only for top-level devices; it stays null for parts.
        /// </summary>
        private readonly XmlElement m_Node;
        /// <summary>
        /// Non-null marks this wrapper as a part that is resolved through the parent.
        /// </summary>
        private readonly DeviceConfig m_Parent;
        /// <summary>
        /// The child element name looked up under the parent, for example "Tray" or "Heater".
        /// </summary>
        private readonly string m_PartName;

        /// <summary>
        /// Top-level form: the element given by the caller is used as-is.
        /// </summary>
        protected DeviceConfig(XmlElement node)
        {
            m_Node = node;
        }

        /// <summary>
        /// Part form: no element is stored, so the part always follows the parent's current Node.
        /// </summary>
        protected DeviceConfig(DeviceConfig parent, string partName)
        {
            m_Parent = parent;
            m_PartName = partName;
        }

        /// <summary>The element that holds this device's Extended and Fixed sections.</summary>
        public XmlElement Node
        {
            get
            {
                // A top-level device returns its stored element, which is null if the caller
                // passed null.
                if (m_Parent == null)
                    return m_Node;
                XmlElement parentNode = m_Parent.Node;
                // Takes the first child with the part name. Nested parts resolve recursively
                // through each parent's Node.
                XmlElement part = parentNode.SelectSingleNode(m_PartName) as XmlElement;
                if (part == null)
                    part = (XmlElement)parentNode.AppendChild(parentNode.OwnerDocument.CreateElement(m_PartName));
                return part;
            }
        }

        /// <summary>The device kind ("Inlet", "Detector", ...).</summary>
        public string Name
        {
            // A part element created by the Node getter has no name attribute, and
            // XmlElement.GetAttribute returns an empty string for a missing attribute.
            get { return Node.GetAttribute("name"); }
        }

        /// <summary>The template type the device was made from ("SS", "FID_EPC", "G4513A", ...).</summary>
        public string InitializationType
        {
            // Reads the type attribute that AddDevice writes; this is the requested type even when
            // the default template was cloned.
            get { return Node.GetAttribute("type"); }
        }
    }

    /// <summary>A part of a device with plain extended and fixed settings.</summary>
    public class ModuleConfig : DeviceConfig
    {
        /// <summary>
        /// Used for the Controller, Heater and EPC parts, each with plain Extended settings and a
        /// typed Fixed section.
        /// </summary>
        public ModuleConfig(DeviceConfig parent, string partName) : base(parent, partName)
        {
            ExtendedConfiguration = new ExtendedConfig(this);
            FixedConfiguration = new Standard2FixedConfig(this);
        }

        public ExtendedConfig ExtendedConfiguration { get; private set; }
        public Standard2FixedConfig FixedConfiguration { get; private set; }
    }

    /// <summary>The sampler's tray.</summary>
    public class TrayConfig : DeviceConfig
    {
        /// <summary>
        /// The part name is fixed to "Tray", and the Fixed section adds the bar code reader flag.
        /// </summary>
        public TrayConfig(DeviceConfig parent) : base(parent, "Tray")
        {
            ExtendedConfiguration = new ExtendedConfig(this);
            FixedConfiguration = new TrayFixedConfig(this);
        }

        public ExtendedConfig ExtendedConfiguration { get; private set; }
        public TrayFixedConfig FixedConfiguration { get; private set; }
    }

    public class MainDeviceConfig : DeviceConfig
    {
        /// <summary>
        /// Wraps the GC's main device, whose Extended section carries the connection, pressure unit
        /// and dual-instrument settings.
        /// </summary>
        public MainDeviceConfig(XmlElement node) : base(node)
        {
            ExtendedConfiguration = new MainDeviceExtendedConfig(this);
            FixedConfiguration = new Standard2FixedConfig(this);
        }

        public MainDeviceExtendedConfig ExtendedConfiguration { get; private set; }
        public Standard2FixedConfig FixedConfiguration { get; private set; }
    }

    public class SamplerConfig : DeviceConfig
    {
        /// <summary>
        /// The controller and tray wrappers are created here, but their elements are created only
        /// when first reached.
        /// </summary>
        public SamplerConfig(XmlElement node) : base(node)
        {
            ExtendedConfiguration = new ExtendedConfig(this);
            FixedConfiguration = new Standard2FixedConfig(this);
            ControllerConfiguration = new ModuleConfig(this, "Controller");
            TrayConfiguration = new TrayConfig(this);
        }

        public ExtendedConfig ExtendedConfiguration { get; private set; }
        public Standard2FixedConfig FixedConfiguration { get; private set; }
        public ModuleConfig ControllerConfiguration { get; private set; }
        public TrayConfig TrayConfiguration { get; private set; }
    }

    public class InjectorConfig : DeviceConfig
    {
        /// <summary>
        /// The Fixed section adds syringe stops, mounted and aligned flags.
        /// CreateConfigFromHardware sets Mounted on each injector it adds.
        /// </summary>
        public InjectorConfig(XmlElement node) : base(node)
        {
            ExtendedConfiguration = new ExtendedConfig(this);
            FixedConfiguration = new InjectorFixedConfig(this);
        }

        public ExtendedConfig ExtendedConfiguration { get; private set; }
        public InjectorFixedConfig FixedConfiguration { get; private set; }
    }

    public class InletConfig : DeviceConfig
    {
        /// <summary>
        /// CreateConfigFromHardware marks the Heater part installed and configured for each inlet
        /// it adds.
        /// </summary>
        public InletConfig(XmlElement node) : base(node)
        {
            ExtendedConfiguration = new InletExtendedConfig(this);
            FixedConfiguration = new Standard2FixedConfig(this);
            HeaterConfiguration = new ModuleConfig(this, "Heater");
        }

        public InletExtendedConfig ExtendedConfiguration { get; private set; }
        public Standard2FixedConfig FixedConfiguration { get; private set; }
        public ModuleConfig HeaterConfiguration { get; private set; }
    }

    public class DetectorConfig : DeviceConfig
    {
        /// <summary>
        /// The EPC part is where CreateConfigFromHardware records whether the detector type has an
        /// EPC module, and SetDetectorTypes reads that flag.
        /// </summary>
        public DetectorConfig(XmlElement node) : base(node)
        {
            ExtendedConfiguration = new DetectorExtendedConfig(this);
            FixedConfiguration = new Standard2FixedConfig(this);
            EPCConfig = new ModuleConfig(this, "EPC");
        }

        public DetectorExtendedConfig ExtendedConfiguration { get; private set; }
        public Standard2FixedConfig FixedConfiguration { get; private set; }
        public ModuleConfig EPCConfig { get; private set; }
    }

    /// <summary>A detector signal channel: its id, the port its data arrive on, factor, offset and unit.</summary>
    public class ChannelInfoConfig : DeviceConfig
    {
        /// <summary>
        /// Shares the Heater part layout of inlets. CreateConfigFromHardware marks the heater
        /// installed for each channel it adds.
        /// </summary>
        public ChannelInfoConfig(XmlElement node) : base(node)
        {
            ExtendedConfiguration = new ExtendedConfig(this);
            FixedConfiguration = new Standard2FixedConfig(this);
            HeaterConfiguration = new ModuleConfig(this, "Heater");
        }

        public ExtendedConfig ExtendedConfiguration { get; private set; }
        public Standard2FixedConfig FixedConfiguration { get; private set; }
        public ModuleConfig HeaterConfiguration { get; private set; }
    }

    public class OvenConfig : DeviceConfig
    {
        /// <summary>
        /// CreateConfigFromHardware sets CryoType and, when positive, MaxTemperature through this
        /// wrapper.
        /// </summary>
        public OvenConfig(XmlElement node) : base(node)
        {
            ExtendedConfiguration = new ExtendedConfig(this);
            FixedConfiguration = new Standard2FixedConfig(this);
        }

        public ExtendedConfig ExtendedConfiguration { get; private set; }
        public Standard2FixedConfig FixedConfiguration { get; private set; }
    }

    public class ColumnConfig : DeviceConfig
    {
        /// <summary>
        /// Columns, aux EPC channels and PCMs all share this plain layout. They are told apart by
        /// their Index and DeviceName.
        /// </summary>
        public ColumnConfig(XmlElement node) : base(node)
        {
            ExtendedConfiguration = new ExtendedConfig(this);
            FixedConfiguration = new Standard2FixedConfig(this);
        }

        public ExtendedConfig ExtendedConfiguration { get; private set; }
        public Standard2FixedConfig FixedConfiguration { get; private set; }
    }

    public class AuxEPCConfig : DeviceConfig
    {
        public AuxEPCConfig(XmlElement node) : base(node)
        {
            ExtendedConfiguration = new ExtendedConfig(this);
            FixedConfiguration = new Standard2FixedConfig(this);
        }

        public ExtendedConfig ExtendedConfiguration { get; private set; }
        public Standard2FixedConfig FixedConfiguration { get; private set; }
    }

    public class AuxPCMConfig : DeviceConfig
    {
        public AuxPCMConfig(XmlElement node) : base(node)
        {
            ExtendedConfiguration = new ExtendedConfig(this);
            FixedConfiguration = new Standard2FixedConfig(this);
        }

        public ExtendedConfig ExtendedConfiguration { get; private set; }
        public Standard2FixedConfig FixedConfiguration { get; private set; }
    }

    public class ValveConfig : DeviceConfig
    {
        /// <summary>
        /// The valve's ValveType lives in the Extended section, not the Fixed one.
        /// </summary>
        public ValveConfig(XmlElement node) : base(node)
        {
            ExtendedConfiguration = new ValveExtendedConfig(this);
            FixedConfiguration = new Standard2FixedConfig(this);
        }

        public ValveExtendedConfig ExtendedConfiguration { get; private set; }
        public Standard2FixedConfig FixedConfiguration { get; private set; }
    }
}
