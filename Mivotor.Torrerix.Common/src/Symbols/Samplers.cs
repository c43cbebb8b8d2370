using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Mivotor.Common.LogicUtil.TrayLayout;
using Mivotor.Torrerix.Common.DataTypes;
using Mivotor.Torrerix.Common.Symbols.Interfaces;

namespace Mivotor.Torrerix.Common.Symbols.Helper
{
    public static partial class GenericSampler
    {
        /// <summary>
        /// The property in which a sampler's driver writes its rack layout description (the driver kit
        /// stores its tray information under this name).
        /// </summary>
        public const string TrayDescriptionPropertyName = "_TrayDescription";

        /// <summary>
        /// The sampler's standard position property.
        /// </summary>
        public const string PositionPropertyName = "Position";

        /// <summary>
        /// The property holding the rack layout description; null when the device has none.
        /// </summary>
        public static IProperty GetTrayDescriptionProperty(IDevice device)
        {
            return device == null ? null : device.Children[TrayDescriptionPropertyName] as IProperty;
        }

        /// <summary>
        /// The positions the device's position property allows: its named values, else (numeric) each
        /// number of its range; none when the device has no such property.
        /// </summary>
        public static IEnumerable<RackPosition> GetRackPositionsFromPositionProperty(IDevice device)
        {
            var property = device == null ? null : device.Children[PositionPropertyName] as IProperty;
            if (property == null)
            {
                return Enumerable.Empty<RackPosition>();
            }
            var text = property.ValueType as ITypeString;
            if (text != null)
            {
                return text.DiscreteValues.Select(value => new RackPosition(string.Empty, value.Value, string.Empty)).ToList();
            }
            var numeric = property.ValueType as ITypeNumeric;
            if (numeric == null)
            {
                return Enumerable.Empty<RackPosition>();
            }
            if (numeric.DiscreteValues.Count > 0)
            {
                return numeric.DiscreteValues.Select(value => new RackPosition(string.Empty, value.Name, string.Empty)).ToList();
            }
            if (numeric.Range == null || numeric.Range.Maximum - numeric.Range.Minimum > 100000)
            {
                return Enumerable.Empty<RackPosition>();
            }
            var positions = new List<RackPosition>();
            for (double number = Math.Ceiling(numeric.Range.Minimum); number <= numeric.Range.Maximum; number++)
            {
                positions.Add(new RackPosition(string.Empty, number.ToString(CultureInfo.InvariantCulture), string.Empty));
            }
            return positions;
        }
    }

    public static partial class DeviceHelper
    {
        /// <summary>
        /// The rack layout description the sampler reports now (in an offline table: the value the table
        /// took); false when it reports none.
        /// </summary>
        public static bool TryGetTrayDefinition(IDevice device, out string trayDefinition)
        {
            IProperty property = GenericSampler.GetTrayDescriptionProperty(device);
            trayDefinition = property == null ? null
                             : property.OnlineSymbolValue != null ? property.OnlineSymbolValue.BindingValue
                             : property is IStringProperty ? ((IStringProperty)property).Value : null;
            return !string.IsNullOrEmpty(trayDefinition);
        }

        /// <summary>
        /// The sampler's positions: those of its rack layout description, else those its position property allows.
        /// </summary>
        public static IEnumerable<RackPosition> GetRackPositions(this IDevice device)
        {
            string trayDefinition;
            if (TryGetTrayDefinition(device, out trayDefinition))
            {
                var description = new RackDescription(trayDefinition);
                if (description.Any())
                {
                    return description;
                }
            }
            return new PositionHelper(device).SamplerPositions();
        }

        public static IEnumerable<RackPosition> GetSamplerPositions(this IDevice device)
        {
            return GetRackPositions(device);
        }
    }

    /// <summary>
    /// The positions of a sampler without a rack layout description: those its position property allows.
    /// </summary>
    public class PositionHelper
    {
        private readonly IDevice m_Device;

        public PositionHelper(IDevice device)
        {
            m_Device = device;
        }

        public IEnumerable<RackPosition> SamplerPositions()
        {
            return GenericSampler.GetRackPositionsFromPositionProperty(m_Device);
        }
    }
}
