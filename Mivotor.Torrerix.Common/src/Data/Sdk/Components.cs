using System;
using System.Collections.Generic;
using System.Linq;
using Mivotor.Torrerix.Common.DataTypes;

// The component table of a processing method: the substances it identifies, where each is expected and the
// values it holds for the method's custom fields and concentration levels.
namespace Mivotor.Torrerix.Data
{
    /// <summary>How a component's retention time is read.</summary>
    public enum RetentionInterpretation
    {
        Absolute,
        Expected,
        /// <summary>The time is added to the reference component's absolute retention time.</summary>
        RelativeToComponent,
        /// <summary>The time is a factor of the reference component's absolute retention time.</summary>
        RelativeSpacingToComponent,
    }

    public interface IRetention
    {
        RetentionInterpretation Interpretation { get; set; }
        bool IsReferenceComponent { get; set; }
        IComponent ReferenceComponent { get; set; }
        INumericValue Time { get; }

        /// <summary>The retention time in minutes after the reference is applied; null when the time is not set.</summary>
        double? AbsoluteRetentionTime { get; }

        /// <summary>The reference components of the table this component may be related to (not itself nor those relating to it).</summary>
        IEnumerable<IComponent> GetAvailableReferenceComponents();
    }

    public interface IComponent
    {
        Guid Id { get; }
        IStringValue Name { get; }
        IStringValue Channel { get; }
        IStringValue Comment { get; }
        IRetention Retention { get; }
        ICustomFieldValueCollection CustomFieldValues { get; }
        ICustomFieldValueCollection ConcentrationValues { get; }
    }

    public partial interface IProcessingMethod
    {
        /// <summary>The table and column layout of the method's editor (XML), empty when none was saved.</summary>
        string DisplaySettings { get; }

        /// <summary>The component named <paramref name="peakName"/> that is quantified on an MS channel; null when there is none.</summary>
        IComponent TryGetMSPeakComponent(string peakName);
    }

    public partial class ProcessingMethod
    {
        public IComponent TryGetMSPeakComponent(string peakName)
        {
            return Components.FirstOrDefault(component => string.Equals(component.Name.Value, peakName, StringComparison.OrdinalIgnoreCase) &&
                                                          Functionality.DataItemUtilities.ChannelHelpers.IsMsQuantitationChannelName(component.Channel.Value));
        }
    }

    /// <summary>The MS traces a component is quantified on.</summary>
    public sealed class ComponentTraces
    {
        private ComponentTraces(IChannel quantificationChannel)
        {
            QuantificationChannel = quantificationChannel;
        }

        /// <summary>The channel the component's amount is read on; null when the component names none.</summary>
        public IChannel QuantificationChannel { get; private set; }

        public static ComponentTraces CreateComponentMassTraces(IComponent component)
        {
            string channel = component.Channel.Value;
            return new ComponentTraces(string.IsNullOrEmpty(channel) ? null : new ComponentChannel(channel));
        }

        private sealed class ComponentChannel : IChannel
        {
            public ComponentChannel(string name)
            {
                ChannelName = name;
            }

            public string ChannelName { get; private set; }
        }
    }

    public static class ComponentListExtensions
    {
        /// <summary>Adds a component of that name to the table; it holds a value for each field and level of the table.</summary>
        public static IComponent Add(this IPeakIdentificationList list, string name)
        {
            var component = new Component(list, name);
            list.Add(component);
            return component;
        }
    }

    public sealed class Component : IComponent
    {
        internal Component(IPeakIdentificationList list, string name)
        {
            Id = Guid.NewGuid();
            Name = new StringValue(new TypeString(256, string.Empty, new DiscreteValueCollection<string>()), name);
            Channel = new StringValue(new TypeString(256, string.Empty, new DiscreteValueCollection<string>()));
            Comment = new StringValue(new TypeString(1024, string.Empty, new DiscreteValueCollection<string>()));
            Retention = new Retention(list, this);
            CustomFieldValues = new CustomFieldValueList(list.CustomFieldCollection);
            ConcentrationValues = new CustomFieldValueList(list.ConcentrationLevelCollection);
        }

        public Guid Id { get; private set; }
        public IStringValue Name { get; private set; }
        public IStringValue Channel { get; private set; }
        public IStringValue Comment { get; private set; }
        public IRetention Retention { get; private set; }
        public ICustomFieldValueCollection CustomFieldValues { get; private set; }
        public ICustomFieldValueCollection ConcentrationValues { get; private set; }
    }

    internal sealed class Retention : IRetention
    {
        private readonly IComponentList m_List;
        private readonly IComponent m_Owner;

        public Retention(IComponentList list, IComponent owner)
        {
            m_List = list;
            m_Owner = owner;
            Interpretation = RetentionInterpretation.Absolute;
            Time = new NumericValue(new TypeNumeric(new Range<double>(-10000, 10000), null, 3, "min", true, false));
        }

        public RetentionInterpretation Interpretation { get; set; }
        public bool IsReferenceComponent { get; set; }
        public IComponent ReferenceComponent { get; set; }
        public INumericValue Time { get; private set; }

        public double? AbsoluteRetentionTime
        {
            get
            {
                double? time = Time.Value;
                if (time == null || ReferenceComponent == null ||
                    (Interpretation != RetentionInterpretation.RelativeToComponent && Interpretation != RetentionInterpretation.RelativeSpacingToComponent))
                {
                    return time;
                }
                double? reference = ReferenceComponent.Retention.AbsoluteRetentionTime;
                if (reference == null)
                {
                    return null;
                }
                return Interpretation == RetentionInterpretation.RelativeToComponent ? reference + time : reference * time;
            }
        }

        public IEnumerable<IComponent> GetAvailableReferenceComponents()
        {
            return m_List.Where(component => component != m_Owner && component.Retention.IsReferenceComponent && !RefersTo(component, m_Owner)).ToList();
        }

        /// <summary>True when <paramref name="component"/>'s chain of references reaches <paramref name="target"/>.</summary>
        private static bool RefersTo(IComponent component, IComponent target)
        {
            var seen = new HashSet<IComponent>();
            for (IComponent current = component.Retention.ReferenceComponent; current != null && seen.Add(current); current = current.Retention.ReferenceComponent)
            {
                if (current == target)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
