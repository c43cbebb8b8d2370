using System;
using System.Collections.Generic;
using System.Linq;
using Mivotor.Common.LogicUtil.TrayLayout;
using Mivotor.Torrerix.Common.Symbols.Interfaces;
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.Instruments.Client;
using Mivotor.Torrerix.VisualComponents.Procedures.PreparedSample;

// Running an eWorkflow: the sequence it creates from its sequence definition for an instrument, and the
// injections (with their rack positions) the sequence gets.
namespace Mivotor.Torrerix.VisualComponents.Procedures
{
    /// <summary>A message of a sequence creation.</summary>
    public sealed class SequenceCreationInfo
    {
        public SequenceCreationInfo(CreationLogLevel level, string creationInfo)
        {
            Level = level;
            CreationInfo = creationInfo;
        }

        public CreationLogLevel Level { get; private set; }

        public string CreationInfo { get; private set; }
    }

    public interface ISequenceCreationResult
    {
        bool Successful { get; }

        IEnumerable<SequenceCreationInfo> CreationInfo { get; }
    }

    internal sealed class SequenceCreationResult : ISequenceCreationResult
    {
        private readonly List<SequenceCreationInfo> m_Info = new List<SequenceCreationInfo>();

        public bool Successful
        {
            get { return m_Info.All(info => info.Level != CreationLogLevel.Error); }
        }

        public IEnumerable<SequenceCreationInfo> CreationInfo
        {
            get { return m_Info; }
        }

        public void Add(CreationLogLevel level, string text)
        {
            m_Info.Add(new SequenceCreationInfo(level, text));
        }
    }

    /// <summary>What the user chose for a run of an eWorkflow.</summary>
    public class SequenceCreationContext
    {
        public IInstrument Instrument { get; set; }
        public IDevice InjectDevice { get; set; }
        public IInstrumentMethod InstrumentMethod { get; set; }
        public IProcessingMethod ProcessingMethod { get; set; }
        public IReportDefinition ReportDefinition { get; set; }
        public IDataPresentationLayout DataPresentationLayout { get; set; }
        public int NumberOfSamples { get; set; }

        /// <summary>The rack position of the first sample; null or empty: the first free one.</summary>
        public string StartPosition { get; set; }

        public IList<RackPosition> RackPositions { get; set; }

        /// <summary>The positions samples may take; null: all of <see cref="RackPositions"/>.</summary>
        public IList<RackPosition> AvailableRackPositions { get; set; }

        public string SequenceName { get; set; }
        public string SequenceDescription { get; set; }

        /// <summary>The URL of the folder the sequence is created in; empty: the eWorkflow's folder.</summary>
        public string SequenceLocation { get; set; }
    }

    public static class ProcedureExtensions
    {
        /// <summary>
        /// The rack positions a run may start at: those of <paramref name="rackPositions"/> that no injection of
        /// <paramref name="sequence"/> (when given) takes and that <paramref name="availablePositions"/> (when given) holds.
        /// </summary>
        public static IList<string> GetAvailableStartPositions(this IProcedure procedure, IEnumerable<RackPosition> rackPositions, ISequence sequence,
                                                               IEnumerable<RackPosition> availablePositions)
        {
            var taken = new HashSet<string>(sequence == null ? Enumerable.Empty<string>() : sequence.Injections.Select(injection => injection.Position.Value),
                                            StringComparer.OrdinalIgnoreCase);
            List<RackPosition> allowed = availablePositions == null ? null : availablePositions.ToList();
            return rackPositions.Where(position => allowed == null || allowed.Contains(position))
                                .Select(position => position.ToString())
                                .Where(position => !taken.Contains(position))
                                .ToList();
        }

        /// <summary>
        /// The injections of <paramref name="numberOfSamples"/> samples: per sample one injection for each injection
        /// of the eWorkflow's layout (as many as it stands for), or one when the layout has none, each with the next
        /// free rack position from <paramref name="startingPosition"/> on. The pattern (the instrument's default
        /// values) gives the values of the injections where the layout has none. The injections are not stored:
        /// <paramref name="sequence"/> only tells which positions are taken.
        /// </summary>
        public static IList<IInjection> CreateInjectionList(this IProcedure procedure, ISequence sequence, IDevice injectDevice, int numberOfSamples,
                                                            IList<RackPosition> rackPositions, string startingPosition, bool ignoreAppendMode,
                                                            IProcedureSample preparedSamplePattern, IInstrumentMethod instrumentMethod,
                                                            bool includeHeader, bool includeFooter, out InjectionListBuilder builder,
                                                            IList<RackPosition> availablePositions)
        {
            builder = new InjectionListBuilder(GetAvailableStartPositions(procedure, rackPositions ?? new List<RackPosition>(), sequence, availablePositions), startingPosition);
            List<IProcedureSample> layout = procedure.SequenceDefinition.Layout.Samples.ToList();
            var injections = new List<IInjection>();
            for (int sample = 1; sample <= numberOfSamples; sample++)
            {
                string position = builder.NextPosition();
                if (layout.Count == 0)
                {
                    injections.Add(NewInjection("Sample " + sample, preparedSamplePattern, position, instrumentMethod));
                    continue;
                }
                foreach (IProcedureSample template in layout)
                {
                    int count = (int)(template.NumberOfInjections.Value ?? 1);
                    for (int replicate = 1; replicate <= count; replicate++)
                    {
                        string name = (string.IsNullOrEmpty(template.Name) ? "Sample" : template.Name) + " " + sample + (count > 1 ? "." + replicate : string.Empty);
                        injections.Add(NewInjection(name, template, position, instrumentMethod));
                    }
                }
            }
            return injections;
        }

        /// <summary>
        /// Creates the sequence of a run: named and placed as the context (or the sequence definition) says, run
        /// on the context's instrument, with the injections of <see cref="CreateInjectionList"/> and copies of
        /// the chosen methods and report template. Not successful, without a sequence, when the context names no
        /// instrument or sample, or no folder to create the sequence in.
        /// </summary>
        public static ISequenceCreationResult TryCreateSequence(this IProcedure procedure, SequenceCreationContext context, ref ISequence sequence,
                                                                int numberOfPreparedSampleInjections, ref int preCreatedSamplesFailed)
        {
            var result = new SequenceCreationResult();
            ISequenceDefinition definition = procedure.SequenceDefinition;
            if (context.Instrument == null)
            {
                result.Add(CreationLogLevel.Error, "No instrument is selected.");
                return result;
            }
            if (context.NumberOfSamples + numberOfPreparedSampleInjections <= 0)
            {
                result.Add(CreationLogLevel.Error, "The sequence would hold no injections.");
                return result;
            }
            string location = string.IsNullOrEmpty(context.SequenceLocation) ? definition.SequenceLocation : context.SequenceLocation;
            IItemContainer folder = procedure.Parent as IItemContainer;
            if (!string.IsNullOrEmpty(location))
            {
                ItemCache.TryGetItem(new Uri(location), out folder);
            }
            if (folder == null)
            {
                result.Add(CreationLogLevel.Error, "The folder '" + location + "' for the sequence does not exist.");
                return result;
            }
            string name = string.IsNullOrEmpty(context.SequenceName) ? definition.SequenceName : context.SequenceName;
            if (string.IsNullOrEmpty(name))
            {
                name = procedure.Name + " " + DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss");
            }

            var newSequence = new Sequence(name)
            {
                Title = context.SequenceDescription ?? string.Empty,
                Instrument = context.Instrument.Name,
                InstrumentUri = context.Instrument.ApplicationUri,
                Server = context.Instrument.ServerName,
                OriginalProcedure = procedure,
                NotificationSettings = definition.NotificationSettings,
                PreferredReportDefinitionName = context.ReportDefinition != null ? context.ReportDefinition.Name : definition.PreferredReportDefinition,
            };
            InjectionListBuilder builder;
            IList<IInjection> injections = procedure.CreateInjectionList(newSequence, context.InjectDevice, context.NumberOfSamples, context.RackPositions,
                                                                         context.StartPosition, false, null, context.InstrumentMethod, false, false,
                                                                         out builder, context.AvailableRackPositions);
            foreach (Injection injection in injections.OfType<Injection>())
            {
                if (context.ProcessingMethod != null)
                {
                    injection.ProcessingMethodName.Value = context.ProcessingMethod.Name;
                }
                newSequence.Injections.Add(injection);
            }
            if (builder.PositionsMissing > 0)
            {
                result.Add(CreationLogLevel.Warning, builder.PositionsMissing + " injections have no free rack position.");
            }

            folder.Store(newSequence);
            foreach (IDataItem item in new IDataItem[] { context.InstrumentMethod, context.ProcessingMethod, context.ReportDefinition, context.DataPresentationLayout })
            {
                if (item != null)
                {
                    item.CopyTo(newSequence, item.Name, CopyOptions.NoFileIds);
                }
            }
            result.Add(CreationLogLevel.Info, "Sequence '" + name + "' was created with " + injections.Count + " injections.");
            sequence = newSequence;
            return result;
        }

        private static IInjection NewInjection(string name, IInjection template, string position, IInstrumentMethod instrumentMethod)
        {
            var injection = new Injection(name);
            if (template != null)
            {
                injection.Type.Value = template.Type.Value;
                injection.InjectVolume.Value = template.InjectVolume.Value;
                injection.InstrumentMethodName.Value = template.InstrumentMethodName.Value;
                injection.ProcessingMethodName.Value = template.ProcessingMethodName.Value;
            }
            if (instrumentMethod != null)
            {
                injection.InstrumentMethodName.Value = instrumentMethod.Name;
            }
            injection.Position.Value = position ?? string.Empty;
            return injection;
        }
    }
}

namespace Mivotor.Torrerix.VisualComponents.Procedures.PreparedSample
{
    /// <summary>Hands out the free rack positions of a run in their order, from the start position on.</summary>
    public sealed class InjectionListBuilder
    {
        private readonly List<string> m_Positions;
        private int m_Next;

        public InjectionListBuilder(IList<string> freePositions, string startPosition)
        {
            m_Positions = freePositions.ToList();
            int start = string.IsNullOrEmpty(startPosition) ? 0 : m_Positions.FindIndex(position => string.Equals(position, startPosition, StringComparison.OrdinalIgnoreCase));
            m_Next = start < 0 ? m_Positions.Count : start;
        }

        /// <summary>The number of injections that got no position (the rack had none left).</summary>
        public int PositionsMissing { get; private set; }

        /// <summary>The next free position; null (counted in <see cref="PositionsMissing"/>) when none is left.</summary>
        public string NextPosition()
        {
            if (m_Next < m_Positions.Count)
            {
                return m_Positions[m_Next++];
            }
            PositionsMissing++;
            return null;
        }
    }
}
