// What the GC-2010 editor plug-in (005) calls beyond the other GC plug-ins: the page orders of its device pages, the
// injector selection by index, the values of a two-button radio control, and a property's choices.
namespace Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.InternalComponents.GcComponents
{
    /// <summary>Where the pages of a GC's devices stand in the wizard (and, cast, in the device views).</summary>
    public static class PageOrder
    {
        public const WizardPageOrder Injector = WizardPageOrder.ZALVELORInjector;
        public const WizardPageOrder Inlet = WizardPageOrder.ZALVELORInlet;
        public const WizardPageOrder Detector = WizardPageOrder.ZALVELORDetector;
    }
}

namespace Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor
{
    using System.Linq;

    public partial interface IInjectorDeviceCollection
    {
        IInjectorDevice this[int index] { get; }
    }

    /// <summary>The selection of an injector collection by position.</summary>
    public interface IInjectorDeviceCollectionExtensions
    {
        /// <summary>The position of the selected injector; -1 when none. Setting it selects that injector (none when
        /// out of range).</summary>
        int SelectedInjectorIndex { get; set; }
    }

    public sealed partial class MethodEditor
    {
        private sealed partial class InjectorList : IInjectorDeviceCollectionExtensions
        {
            public int SelectedInjectorIndex
            {
                get { return IndexOf(SelectedInjector); }
                set { Select(value >= 0 && value < Count ? this[value] : null); }
            }
        }
    }
}

namespace Mivotor.Torrerix.DDK.V2.SharedComponents.AdvancedControls
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    public partial class RadioButtonPropertyWithRangeLabelControl
    {
        /// <summary>The buttons for the property <paramref name="symbolPath"/> of the device.</summary>
        public RadioButtonPropertyWithRangeLabelControl(ISymbol device, string symbolPath, string label, string upper, string lower, bool firstIsOne)
            : this(device.Child(symbolPath), label, upper, lower, firstIsOne)
        {
            Name = symbolPath;
        }

        public void AttachToUpperRadioButtonCheckedChanged(EventHandler handler)
        {
            m_First.CheckedChanged += handler;
        }

        public void AttachToLowerRadioButtonCheckedChanged(EventHandler handler)
        {
            m_Second.CheckedChanged += handler;
        }

        /// <summary>The property's values for the upper and the lower button (one value per button).</summary>
        public void DefineRelationBetweenRadioButtonsAndPropertyValues(ICollection<double> values)
        {
            if (values.Count != 2)
                throw new ArgumentException("number of values does not correspond to amount of controls");
            m_Values = values.ToArray();
            Show();
        }
    }
}

namespace Mivotor.Torrerix.DDK.V2.Symbols
{
    using System.Linq;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    public static class PropertyChoiceExtensions
    {
        /// <summary>The names of a numeric property's named values, in their order; null for a property without.</summary>
        public static string[] GetChoiceList(this IProperty property)
        {
            var numeric = property as INumericProperty;
            return numeric == null || numeric.DataType.DiscreteValues.Count == 0 ? null : numeric.DataType.DiscreteValues.Select(value => value.Name).ToArray();
        }
    }
}
