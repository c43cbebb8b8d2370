namespace Mivotor.Torrerix.DDK.V2.SharedComponents.AdvancedControls
{
    using System.Drawing;
    using System.Windows.Forms;

    public partial class SimpleNumericPropertyControl
    {
        /// <summary>The label with the property's name (the page factory's plug-ins find controls by its text).</summary>
        public Label PropertyNameLabel
        {
            get { return PropertyLabel; }
        }
    }

    /// <summary>A value with a label that is no property of the method (e.g. a ratio the page computes from two
    /// properties): the page writes and reads its text box itself.</summary>
    public class UncontrolledEditControl : UserControl
    {
        public UncontrolledEditControl(string label)
        {
            PropertyNameLabel = new Label { Text = label, AutoSize = false, Location = new Point(0, 3), Size = new Size(180, 20) };
            PropertyValueTextBox = new TextBox { Location = new Point(185, 0), Width = 110 };
            Controls.AddRange(new Control[] { PropertyNameLabel, PropertyValueTextBox });
            Size = new Size(470, 26);
        }

        public Label PropertyNameLabel { get; private set; }
        public TextBox PropertyValueTextBox { get; private set; }
    }
}

namespace Mivotor.Torrerix.DDK.V2.SharedComponents.AdvancedControls.IMEPageFactory
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using System.Xml.Linq;
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;
    using Mivotor.Torrerix.Help;

    /// <summary>What a GC plug-in tells the page factory: its editor description, labels, module counts, help topics, and
    /// what to do when a page is entered or the wizard finishes.</summary>
    public interface IIMEPageFactoryHelper
    {
        /// <summary>The editor description (XML): the pages with the groups and properties they show.</summary>
        Stream GetEditorDescriptionXml();
        int GetHelpTopicIdForDevice(IDevice device, string pageType);
        void SortDeviceList(ref List<ISymbol> deviceList);
        void OnWizardFinished(IEditMethod editMethod, IDevice device, IPage page, bool masterPage);
        void OnPageEnter(FlowLayoutPanel panel, IMEPageFactory.ModuleTypes moduleType, bool masterPage);
        int NumberOfInletsInstalled();
        int NumberOfDetectorsInstalled();
        int NumberOfAuxHeatersInstalled();
        int NumberOfTimedEventsInstalled();
        string GetPageLabel(string itemName);
        string GetResourceString(string itemName);
        Icon GetIcon(string itemName);
    }

    public class IMEPageFactoryEventArgs : EventArgs
    {
        public IMEPageFactoryEventArgs(FlowLayoutPanel panel, IMEPageFactory.ModuleTypes moduleType, bool masterPage)
        {
            Panel = panel;
            ModuleType = moduleType;
            MasterPage = masterPage;
        }

        public FlowLayoutPanel Panel { get; private set; }
        public IMEPageFactory.ModuleTypes ModuleType { get; private set; }
        public bool MasterPage { get; private set; }
    }

    public class IMEPageFactoryButtonEventArgs : IMEPageFactoryEventArgs
    {
        public IMEPageFactoryButtonEventArgs(FlowLayoutPanel panel, IMEPageFactory.ModuleTypes moduleType, bool masterPage, string buttonName)
            : base(panel, moduleType, masterPage)
        {
            ButtonName = buttonName;
        }

        public string ButtonName { get; private set; }
    }

    public delegate void IMEPageFactoryEventHandler(IMEPageFactoryEventArgs args);

    public delegate void IMEPageFactoryButtonEventHandler(IMEPageFactoryButtonEventArgs args);

    /// <summary>
    /// Builds the method-editor pages of a GC from its plug-in's editor description:
    /// <code>
    /// &lt;EditorDescription&gt;
    ///   &lt;Page Module="GasChromatograph" Caption="resource name" Type="PropertyPage" Select="OvenFan" Master="true" PerDevice="false"&gt;
    ///     &lt;Property Name="Temperature.Nominal" Label="page label name" Control="Numeric|LegalValues|BinaryChoice" /&gt;
    ///     &lt;Uncontrolled Label="page label name" Select="SplitFlow" Value="string property shown" /&gt;
    ///     &lt;Button Name="button name" Label="page label name" /&gt;
    ///   &lt;/Page&gt;
    /// &lt;/EditorDescription&gt;
    /// </code>
    /// A page shows, for each device of the GC (its modules, then the GC itself, in the plug-in's order) that has the child
    /// named by Select ("." for the GC itself; several separated by commas), a group (a FlowLayoutPanel) with the device's
    /// name and one control per property the device has; an Uncontrolled entry or a Button goes into the group of the
    /// first device, or with Select="child" into the groups of the devices that have that child (so may a Property). PerDevice
    /// makes a page per device. Pages of inlets, detectors, aux heaters and timed events (Select InletType, DetectorType,
    /// HeaterType, State) are made only when the plug-in counts such modules.
    /// </summary>
    public partial class IMEPageFactory
    {
        public enum ModuleTypes
        {
            GasChromatograph,
            Oven,
            Inlet,
            Detector,
            AuxHeater,
            TimedEvent,
            Other
        }

        private readonly IIMEPageFactoryHelper m_Helper;

        public IMEPageFactory(IIMEPageFactoryHelper helper)
        {
            m_Helper = helper;
        }

        public event IMEPageFactoryEventHandler PageEnter;
        public event IMEPageFactoryEventHandler PageLeave;
        public event IMEPageFactoryButtonEventHandler ButtonClick;

        /// <summary>The name of the property's value (its named value), else the number as text; null without a value.</summary>
        public static string GetDiscreteValueString(INumericProperty property)
        {
            if (property == null || property.Value == null)
                return null;
            double value = property.Value.Value;
            var named = property.DataType.DiscreteValues.FirstOrDefault(discrete => discrete.Value == value);
            return named != null ? named.Name : value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>The texts of the value controls named <paramref name="name"/> (the property's name) on the page of
        /// <paramref name="owner"/>; null when there is none.</summary>
        public string[] FindValue(Control owner, string name)
        {
            Control page = owner;
            while (page.Parent != null && !(page is FlowLayoutPanel && page.Parent is UserControl))
                page = page.Parent;
            string[] values = page.Controls.Find(name, true).Select(ValueText).Where(text => text != null).ToArray();
            return values.Length == 0 ? null : values;
        }

        private static string ValueText(Control control)
        {
            var advanced = control as AdvancedPropertyControl;
            var uncontrolled = control as UncontrolledEditControl;
            if (advanced == null)
                return uncontrolled != null ? uncontrolled.PropertyValueTextBox.Text : control.Text;
            var checkBox = advanced.ValueControl as CheckBox;
            return checkBox != null ? checkBox.Checked.ToString() : advanced.ValueControl.Text;
        }

        /// <summary>Adds the GC's device model with a device view and the wizard pages of the editor description.</summary>
        public void CreatePages(IEditorPlugIn plugIn)
        {
            var gc = plugIn.Symbol as IDevice;
            if (gc == null)
                return;
            XDocument description;
            using (Stream stream = m_Helper.GetEditorDescriptionXml())
                description = XDocument.Load(stream);

            List<ISymbol> devices = gc.ChildrenOfType(SymbolType.Module).Concat(gc.ChildrenOfType(SymbolType.Other)).ToList();
            devices.Add(gc);
            m_Helper.SortDeviceList(ref devices);

            IDeviceModel model = plugIn.DeviceModels.Add(gc, DeviceIcon.GenericDetector);
            IEditorDeviceView view = model.EditorDeviceViews.Add(EditorViewOrder.Oven);
            foreach (XElement pageElement in description.Root.Elements("Page"))
            {
                string[] select = ((string)pageElement.Attribute("Select") ?? ".").Split(',');
                if (select.Length == 1 && ModuleCount(select[0]) == 0)
                    continue;
                List<IDevice> pageDevices = devices.Where(device => select.Any(child => child == "." ? device == gc : device.Child(child) != null))
                    .OfType<IDevice>().ToList();
                if (pageDevices.Count == 0)
                    continue;
                bool perDevice = (bool?)pageElement.Attribute("PerDevice") ?? false;
                foreach (List<IDevice> group in perDevice ? pageDevices.Select(device => new List<IDevice> { device }) : new[] { pageDevices })
                {
                    IPage page = CreatePage(model, pageElement, group, perDevice, group.Contains(gc) ? gc : group[0]);
                    model.WizardPages.Add(page, WizardPageOrder.Oven);
                    view.Pages.Add(page);
                    if (view.DefaultPage == null)
                        view.DefaultPage = page;
                }
            }
        }

        private int ModuleCount(string select)
        {
            switch (select)
            {
                case "InletType": return m_Helper.NumberOfInletsInstalled();
                case "DetectorType": return m_Helper.NumberOfDetectorsInstalled();
                case "HeaterType": return m_Helper.NumberOfAuxHeatersInstalled();
                case "State": return m_Helper.NumberOfTimedEventsInstalled();
                default: return 1;
            }
        }

        private string Label(string name)
        {
            return string.IsNullOrEmpty(name) ? string.Empty : m_Helper.GetPageLabel(name) ?? name;
        }

        /// <param name="device">the page's device: the GC where the page shows it, else its first module</param>
        private IPage CreatePage(IDeviceModel model, XElement pageElement, List<IDevice> devices, bool perDevice, IDevice device)
        {
            var moduleType = (ModuleTypes)Enum.Parse(typeof(ModuleTypes), (string)pageElement.Attribute("Module") ?? "Other");
            bool masterPage = (bool?)pageElement.Attribute("Master") ?? false;
            string pageType = (string)pageElement.Attribute("Type") ?? "PropertyPage";
            string caption = (string)pageElement.Attribute("Caption");
            caption = m_Helper.GetResourceString(caption) ?? caption;
            if (perDevice)
                caption += " " + devices[0].Name;

            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };
            var control = new UserControl { Size = new Size(520, 400) };
            control.Controls.Add(panel);
            bool first = true;
            foreach (IDevice groupDevice in devices)
            {
                var table = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoSize = true, Name = groupDevice.Name };
                table.Controls.Add(new Label { Text = groupDevice.Name, AutoSize = true, Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold) });
                foreach (XElement item in pageElement.Elements())
                {
                    string itemSelect = (string)item.Attribute("Select");
                    if (itemSelect != null && groupDevice.Child(itemSelect) == null)
                        continue;
                    Control itemControl = CreateControl(item, groupDevice, first || itemSelect != null, panel, moduleType, masterPage);
                    if (itemControl != null)
                        table.Controls.Add(itemControl);
                }
                panel.Controls.Add(table);
                first = false;
            }

            IPage page = model.CreatePage(control, caption, device);
            var help = page as IPageHelpSupport;
            if (help != null)
                help.TopicId = (HelpTopicId)m_Helper.GetHelpTopicIdForDevice(device, pageType);
            page.Component.PageEnterEvent += (sender, e) =>
            {
                m_Helper.OnPageEnter(panel, moduleType, masterPage);
                if (PageEnter != null)
                    PageEnter(new IMEPageFactoryEventArgs(panel, moduleType, masterPage));
            };
            page.Component.PageLeaveEvent += (sender, e) =>
            {
                if (PageLeave != null)
                    PageLeave(new IMEPageFactoryEventArgs(panel, moduleType, masterPage));
            };
            page.Component.WizardFinishEvent += (sender, e) =>
            {
                foreach (IDevice pageDevice in devices)
                    m_Helper.OnWizardFinished(page.Component.EditMethod, pageDevice, page, masterPage);
            };
            return page;
        }

        private Control CreateControl(XElement item, IDevice device, bool firstDevice, FlowLayoutPanel panel, ModuleTypes moduleType, bool masterPage)
        {
            string label = Label((string)item.Attribute("Label"));
            switch (item.Name.LocalName)
            {
                case "Property":
                    string name = (string)item.Attribute("Name");
                    var controlType = (ControlType)Enum.Parse(typeof(ControlType), (string)item.Attribute("Control") ?? "Numeric");
                    return AdvancedControlFactory.Create(new AdvancedPropertyControlDefinition(name, label, controlType), device);
                case "Uncontrolled":
                    if (!firstDevice)
                        return null;
                    var uncontrolled = new UncontrolledEditControl(label) { Name = (string)item.Attribute("Label") };
                    // Value="child": shows the value of the device's child, which the page does not edit
                    var shown = item.Attribute("Value") == null ? null : device.Child((string)item.Attribute("Value")) as IStringProperty;
                    if (shown != null)
                    {
                        uncontrolled.PropertyValueTextBox.Text = shown.Value;
                        uncontrolled.PropertyValueTextBox.ReadOnly = true;
                    }
                    return uncontrolled;
                case "Button":
                    if (!firstDevice)
                        return null;
                    string buttonName = (string)item.Attribute("Name");
                    var button = new Button { Text = label, Name = buttonName, AutoSize = true };
                    button.Click += (sender, e) =>
                    {
                        if (ButtonClick != null)
                            ButtonClick(new IMEPageFactoryButtonEventArgs(panel, moduleType, masterPage, buttonName));
                    };
                    return button;
                default:
                    return null;
            }
        }
    }
}
