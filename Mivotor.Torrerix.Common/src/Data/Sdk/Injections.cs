using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Mivotor.InstrumentServerInterfaces;
using Mivotor.Torrerix.Common.Symbols.Interfaces;

// The raw data of an injection (its signals, spectral fields, MS raw data and the audit trail of its run) and
// the channels its signals are read by.
namespace Mivotor.Torrerix.Data
{
    /// <summary>The log of an injection's run: the instrument's messages.</summary>
    public interface IAuditTrail : IDataItem
    {
        AuditLevel HighestSeverity { get; }
        string Instrument { get; }
        AuditTrailMessageList Messages { get; }
        DateTimeOffset StartDateTime { get; }
    }

    /// <summary>A list of an injection's raw-data items; clearing it deletes them.</summary>
    public interface IRawDataList<T> : IItemList<T>
    {
        void Clear();
    }

    public interface ISignalList : IRawDataList<ISignal>
    {
    }

    public interface ISpectralFieldList : IRawDataList<ISpectralField>
    {
    }

    public interface IMSRawItemList : IRawDataList<IMSRawItem>
    {
    }

    public partial interface IInjection
    {
        ISignalList Signals { get; }
        ISpectralFieldList SpectralFields { get; }
        IMSRawItemList MSRawItems { get; }

        /// <summary>The audit trail of the injection's run; null when it was not run.</summary>
        IAuditTrail AuditTrail { get; }

        bool HasMsData();

        /// <summary>The signal recorded on <paramref name="channel"/>; null when there is none.</summary>
        ISignal TryGetSignal(IChannel channel);
    }

    public partial class AuditTrail : VaultItem, IAuditTrail
    {
        public AuditTrail(string instrument, DateTimeOffset startDateTime) : base(null, NewRecord(ItemTypeId.AuditTrail, "Audit Trail"))
        {
            Instrument = instrument;
            StartDateTime = startDateTime;
            Messages = new AuditTrailMessageList();
        }

        /// <summary>The level of the most severe message; All when there is none.</summary>
        public AuditLevel HighestSeverity
        {
            get { return Messages.Count == 0 ? AuditLevel.All : Messages.Max(message => message.Level); }
        }

        public string Instrument { get; private set; }
        public AuditTrailMessageList Messages { get; private set; }
        public DateTimeOffset StartDateTime { get; private set; }
    }

    public partial class Injection
    {
        public ISignalList Signals
        {
            get { return new SignalList(this); }
        }

        public ISpectralFieldList SpectralFields
        {
            get { return new SpectralFieldList(this); }
        }

        public IMSRawItemList MSRawItems
        {
            get { return new MSRawItemList(this); }
        }

        public IAuditTrail AuditTrail
        {
            get { return Children.OfType<IAuditTrail>().FirstOrDefault(); }
        }

        public bool HasMsData()
        {
            return Children.OfType<IMSRawItem>().Any();
        }

        public ISignal TryGetSignal(IChannel channel)
        {
            return channel == null ? null : Children.OfType<ISignal>().FirstOrDefault(signal => string.Equals(signal.Name, channel.ChannelName, StringComparison.OrdinalIgnoreCase));
        }
    }

    /// <summary>The items of one kind an injection holds, read anew each time.</summary>
    internal class RawDataList<T> : IRawDataList<T> where T : IDataItem
    {
        private readonly List<T> m_Items;

        public RawDataList(IParentItem owner)
        {
            m_Items = owner.Children.OfType<T>().ToList();
        }

        public int Count
        {
            get { return m_Items.Count; }
        }

        public T this[int index]
        {
            get { return m_Items[index]; }
        }

        public void Clear()
        {
            foreach (T item in m_Items)
            {
                item.Delete();
            }
            m_Items.Clear();
        }

        public IEnumerator<T> GetEnumerator()
        {
            return m_Items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    internal sealed class SignalList : RawDataList<ISignal>, ISignalList
    {
        public SignalList(IParentItem owner) : base(owner) { }
    }

    internal sealed class SpectralFieldList : RawDataList<ISpectralField>, ISpectralFieldList
    {
        public SpectralFieldList(IParentItem owner) : base(owner) { }
    }

    internal sealed class MSRawItemList : RawDataList<IMSRawItem>, IMSRawItemList
    {
        public MSRawItemList(IParentItem owner) : base(owner) { }
    }
}

namespace Mivotor.Torrerix.Functionality.DataItemUtilities
{
    using Mivotor.Torrerix.Data;

    /// <summary>Which channels of an injection count.</summary>
    [Flags]
    public enum ChannelContext
    {
        /// <summary>The channels the instrument recorded.</summary>
        BackEnd = 1,
        AllChannels = BackEnd,
        /// <summary>Also the channels of custom (calculated) detectors.</summary>
        AllCustomDetectors = 2,
        OnlyEvaluationChannels = AllCustomDetectors,
        /// <summary>Also the MS quantitation channels.</summary>
        MsChannels = 4,
        OnlyMS = MsChannels,
    }

    public static class ChannelHelpers
    {
        /// <summary>The prefix of the channels an MS detector's quantitation makes ("MS_TIC", "MS_XIC ...").</summary>
        public const string MsQuantitationPrefix = "MS_";

        public static bool IsMsQuantitationChannelName(string channelName)
        {
            return channelName != null && channelName.StartsWith(MsQuantitationPrefix, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>The names of the channels the injections have signals on, each once, in their order.</summary>
        public static IEnumerable<string> GetAvailableChannelNames(IEnumerable<IInjection> injections, ChannelContext context)
        {
            return injections.SelectMany(injection => GetAvailableChannelNames(injection, context)).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
        }

        /// <summary>
        /// The names of the injection's signals: recorded ones, with <see cref="ChannelContext.MsChannels"/> also
        /// the MS quantitation channels (when the injection has MS data).
        /// </summary>
        public static IEnumerable<string> GetAvailableChannelNames(IInjection injection, ChannelContext context)
        {
            IEnumerable<string> names = injection.Signals.Select(signal => signal.Name).ToList();
            if ((context & ChannelContext.MsChannels) == 0)
            {
                names = names.Where(name => !IsMsQuantitationChannelName(name));
            }
            return names.Distinct(StringComparer.OrdinalIgnoreCase).ToList();
        }

        /// <summary>The channel of the injection's signal named <paramref name="channelName"/>; null when it has none.</summary>
        public static IChannel TryGetChannel(IInjection injection, string channelName)
        {
            ISignal signal = injection.Signals.FirstOrDefault(candidate => string.Equals(candidate.Name, channelName, StringComparison.OrdinalIgnoreCase));
            return signal == null ? null : new NamedChannel(signal.Name);
        }

        /// <summary>The components of <paramref name="components"/> evaluated on <paramref name="channel"/> (or on every channel).</summary>
        public static IEnumerable<IComponent> GetComponentsOfChannel(this IEnumerable<IComponent> components, IChannel channel)
        {
            return components.Where(component => string.IsNullOrEmpty(component.Channel.Value) ||
                                                 string.Equals(component.Channel.Value, channel.ChannelName, StringComparison.OrdinalIgnoreCase));
        }

        private sealed class NamedChannel : IChannel
        {
            public NamedChannel(string name)
            {
                ChannelName = name;
            }

            public string ChannelName { get; private set; }
        }
    }
}
