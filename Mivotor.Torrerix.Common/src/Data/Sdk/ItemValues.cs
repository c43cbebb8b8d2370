/*
 * Carries an item's kept values between the item and its vault as a flat map from names to
 * culture-invariant text. Each item class's KeepValues override walks its values once through an
 * ItemValues. That object either collects the values, when it has no stored map, or sets them from
 * the stored map, so one override serves both reading and storing. Read fills a new item and then
 * records what it collected as the baseline in m_Kept. Commit collects again and sends the whole
 * map only when it differs from that baseline. Typed values are watched, so each change of one
 * runs Commit, and nested parts share the collected map under a key prefix.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Mivotor.Torrerix.Common.DataTypes;

// What a data vault keeps of an item beside its id, type and name: each item class names its values
// (KeepValues); they go with the item's record to the vault's service when the item is stored or a change of
// them is committed (at once, or when its transaction commits), and come back when the item is read again.
namespace Mivotor.Torrerix.Data
{
    /// <summary>
    /// The values an item keeps, by name, as culture-invariant text: collected from the item (to be stored), or
    /// handed back to it from what its vault holds (when it is read).
    /// </summary>
    internal sealed class ItemValues
    {
        private readonly VaultItem m_Item;
        /// <summary>
        /// A null map puts the object in collect mode, where Keep reads the item and fills
        /// Collected; otherwise Keep reads this map and writes into the item.
        /// </summary>
        private readonly IDictionary<string, string> m_Stored;
        /// <summary>
        /// Put in front of every name: empty for the item itself, and longer with each call to
        /// Below.
        /// </summary>
        private readonly string m_Prefix;

        /// <param name="stored">The values the vault holds, to hand to the item; null to collect the item's values.</param>
        public ItemValues(VaultItem item, IDictionary<string, string> stored)
            : this(item, stored, string.Empty, new Dictionary<string, string>())
        {
        }

        private ItemValues(VaultItem item, IDictionary<string, string> stored, string prefix, Dictionary<string, string> collected)
        {
            m_Item = item;
            m_Stored = stored;
            m_Prefix = prefix;
            Collected = collected;
        }

        /// <summary>
        /// Shared by an ItemValues and every ItemValues made from it by Below, so all of an item's
        /// values end up in one map.
        /// </summary>
        public Dictionary<string, string> Collected { get; private set; }

        /// <summary>The values of a part of the item (kept with it), under names that begin with <paramref name="prefix"/>.</summary>
        public ItemValues Below(string prefix)
        {
            // Passing the same Collected dictionary keeps nested values in the parent's map, and
            // prefixes add up: Below("Sample0.") followed by Keep("Name") uses the key
            // "Sample0.Name".
            return new ItemValues(m_Item, m_Stored, m_Prefix + prefix, Collected);
        }

        /// <summary>Keeps a value (text, number, flag, enum, URI): an unset (null) value is not kept.</summary>
        public void Keep<T>(string name, Func<T> get, Action<T> set)
        {
            // The same TypeDescriptor converter gives the text form in both directions, so a value
            // is read back the way it was written.
            TypeConverter converter = TypeDescriptor.GetConverter(typeof(T));
            string text;
            if (m_Stored == null)
            {
                T value = get();
                // A null value writes no key; on reading, the missing key then leaves the item's
                // current value as it is instead of setting null.
                if (value != null)
                {
                    Collected[m_Prefix + name] = converter.ConvertToInvariantString(value);
                }
            }
            else if (m_Stored.TryGetValue(m_Prefix + name, out text))
            {
                set((T)converter.ConvertFromInvariantString(text));
            }
        }

        /// <summary>Keeps a typed value; a change of it is committed at once.</summary>
        public void Keep(string name, IValue value)
        {
            // Watch subscribes to a value only once, so it does no harm that this runs on every
            // collect; from then on each change of the value runs Commit on the item.
            m_Item.Watch(value);
            // The text is read back through SetBindingValue, which picks how to parse it by the
            // value's concrete type.
            Keep(name, () => value.BindingValue, text => SetBindingValue(value, text));
        }

        /// <summary>
        /// Keeps the custom fields of a table in their order: names and type (number with digits, unit, default and
        /// range; text with length and default; date); a field read back is added to <paramref name="fields"/>.
        /// </summary>
        public void KeepFields(string name, ICustomFieldCollection fields)
        {
            // Each field gets its own key, numbered from 0 in the collection's order: with the
            // name "CustomFields" the keys are "CustomFields.0", "CustomFields.1" and so on.
            string prefix = m_Prefix + name + ".";
            string text;
            if (m_Stored == null)
            {
                int index = 0;
                foreach (ICustomField field in fields.OfType<ICustomField>())
                {
                    // Each field is kept as one unindented XML element that holds its names and
                    // its type.
                    Collected[prefix + index++] = FieldText(field).ToString(SaveOptions.DisableFormatting);
                }
                return;
            }
            // Reading walks consecutive indexes and stops at the first one missing, so with the
            // keys .0, .1 and .3 only the first two fields are read.
            for (int index = 0; m_Stored.TryGetValue(prefix + index, out text); index++)
            {
                XElement field = XElement.Parse(text);
                var mappingName = (string)field.Attribute("MappingName");
                // A field whose mapping name is already in the collection is skipped, so reading
                // twice adds nothing twice; fields are only added here, never removed or changed.
                if (fields.OfType<ICustomField>().All(known => known.MappingName != mappingName))
                {
                    fields.Add(mappingName, (string)field.Attribute("ShortName"), (string)field.Attribute("LongName"), FieldType(field));
                }
            }
        }

        private static XElement FieldText(ICustomField field)
        {
            // Null short and long names are written as empty strings, because XAttribute does not
            // accept a null value.
            var text = new XElement("Field", new XAttribute("MappingName", field.MappingName), new XAttribute("ShortName", field.ShortName ?? string.Empty),
                new XAttribute("LongName", field.LongName ?? string.Empty));
            var numeric = field.TypeDefinition as ITypeNumeric;
            var textType = field.TypeDefinition as ITypeString;
            // Any type definition that is neither numeric, text nor date-time is written as
            // "DateOffset", and FieldType's default branch reads that back as a date-time-offset
            // type.
            text.Add(new XAttribute("Kind", numeric != null ? "Numeric" : textType != null ? "Text" : field.TypeDefinition is ITypeDateTime ? "Date" : "DateOffset"));
            if (numeric != null)
            {
                text.Add(new XAttribute("Digits", numeric.Digits), new XAttribute("Unit", numeric.DefaultUnit ?? string.Empty));
                // Adding null to an XElement is ignored, so a missing default or range simply
                // writes no attribute.
                text.Add(numeric.Default == null ? null : new XAttribute("Default", numeric.Default.Value));
                // Minimum and Maximum are always written together, which is why FieldType tests
                // only for Minimum.
                text.Add(numeric.Range == null ? null : new[] { new XAttribute("Minimum", numeric.Range.Minimum), new XAttribute("Maximum", numeric.Range.Maximum) });
            }
            else if (textType != null)
            {
                text.Add(new XAttribute("MaxLength", textType.MaxLength), textType.Default == null ? null : new XAttribute("Default", textType.Default));
            }
            return text;
        }

        private static IType FieldType(XElement field)
        {
            // Casting a missing attribute to string gives null, which falls to the default branch.
            switch ((string)field.Attribute("Kind"))
            {
                case "Numeric":
                    // The explicit casts of XAttribute parse invariant XML text. A missing Default
                    // gives null through the nullable cast, while a missing Digits or MaxLength
                    // makes the non-nullable cast throw.
                    IRange<double> range = field.Attribute("Minimum") == null ? null : new Range<double>((double)field.Attribute("Minimum"), (double)field.Attribute("Maximum"));
                    return new TypeNumeric(range, (double?)field.Attribute("Default"), (int)field.Attribute("Digits"), (string)field.Attribute("Unit"), null);
                case "Text":
                    return new TypeString((int)field.Attribute("MaxLength"), (string)field.Attribute("Default"), null);
                case "Date":
                    // Date types keep no settings, so both date kinds are rebuilt with every
                    // argument null.
                    return new TypeDateTime(null, null, null);
                default:
                    return new TypeDateTimeOffset(null, null, null);
            }
        }

        private static void SetBindingValue(IValue value, string text)
        {
            // Null or empty text means an unset value for numbers and dates, while a string value
            // takes the text as it is, empty included; dates are parsed with RoundtripKind so the
            // kind written in the text is kept.
            bool empty = string.IsNullOrEmpty(text);
            // Only these four kinds are read back; any other IValue is left unchanged.
            if (value is NumericValue)
            {
                ((NumericValue)value).UncheckedValue = empty ? (double?)null : double.Parse(text, CultureInfo.InvariantCulture);
            }
            else if (value is StringValue)
            {
                ((StringValue)value).UncheckedValue = text;
            }
            else if (value is DateTimeValue)
            {
                ((DateTimeValue)value).UncheckedValue = empty ? (DateTime?)null : DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            }
            else if (value is DateTimeOffsetValue)
            {
                ((DateTimeOffsetValue)value).UncheckedValue = empty ? (DateTimeOffset?)null : DateTimeOffset.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            }
        }
    }

    public abstract partial class VaultItem
    {
        /// <summary>
        /// Tracks the values already subscribed to, so repeated collects do not add a second
        /// handler that would commit twice for each change.
        /// </summary>
        private readonly HashSet<IValue> m_Watched = new HashSet<IValue>();
        /// <summary>
        /// Holds what the vault is known to hold, as last read or stored; it is null until then,
        /// which makes Commit do nothing.
        /// </summary>
        private Dictionary<string, string> m_Kept;

        /// <summary>Names the values the item keeps (none by default).</summary>
        internal virtual void KeepValues(ItemValues values)
        {
        }

        /// <summary>The item read from its vault's <paramref name="record"/>, with the values the record holds.</summary>
        internal static VaultItem Read(IVaultContainer parent, DataItemRecord record)
        {
            VaultItem item = Create(parent, record);
            if (record.Values != null)
            {
                // A record without values leaves the item's defaults. Setting values here raises
                // change events, but Commit returns early because m_Kept is still null.
                item.KeepValues(new ItemValues(item, record.Values));
            }
            // The baseline is collected after reading, so it holds the converted text of what was
            // set rather than the raw record.
            item.m_Kept = item.CollectValues();
            return item;
        }

        /// <summary>
        /// Stores the item's values when they differ from those its vault holds: at once, or when the transaction
        /// commits. A new item's values are stored with it.
        /// </summary>
        public void Commit()
        {
            // Items not yet read or stored, and items not in a vault, have no baseline to compare
            // with.
            if (m_Kept == null || DataSource == null)
            {
                return;
            }
            Dictionary<string, string> values = CollectValues();
            // Equal counts with no pair outside the baseline mean the same map. {Title: A} against
            // a baseline of {Title: B} differs in that pair, so it is stored.
            if (values.Count == m_Kept.Count && !values.Except(m_Kept).Any())
            {
                return;
            }
            // The vault id is taken now, before Apply, and the service gets the whole map, not
            // only the names that changed.
            Guid vault = DataSource.Id;
            // Inside the action, the record and the baseline are updated only after the service
            // call, so both follow what was sent.
            Apply(() =>
            {
                VaultChildren.Service.SetItemValues(vault, Id, values);
                Record.Values = values;
                m_Kept = values;
            });
        }

        /// <summary>Takes and stores the values of <paramref name="source"/> (this item is its copy).</summary>
        internal void CopyValuesFrom(VaultItem source)
        {
            if (source != null)
            {
                // The source's collected map acts as the stored values, so this item's KeepValues
                // sets each kept value from it, and the Commit that follows stores whatever now
                // differs.
                KeepValues(new ItemValues(this, source.CollectValues()));
                Commit();
            }
        }

        /// <summary>Stores the values of the item just stored in its vault.</summary>
        internal void StoreValues()
        {
            Dictionary<string, string> values = CollectValues();
            // An empty map is not sent to the service. It still becomes the record's values and
            // the baseline, so m_Kept is no longer null and later Commits compare against it.
            if (values.Count > 0)
            {
                VaultChildren.Service.SetItemValues(DataSource.Id, Id, values);
            }
            Record.Values = values;
            m_Kept = values;
        }

        internal void Watch(IValue value)
        {
            // Add returns false for a value that is already watched.
            if (m_Watched.Add(value))
            {
                EventHandler changed = (sender, e) => Commit();
                // Only these four value kinds are subscribed; any other IValue is still kept, but
                // a change of it does not commit at once.
                if (value is ValueBase<double?>)
                {
                    ((ValueBase<double?>)value).ValueChanged += changed;
                }
                else if (value is ValueBase<string>)
                {
                    ((ValueBase<string>)value).ValueChanged += changed;
                }
                else if (value is ValueBase<DateTime?>)
                {
                    ((ValueBase<DateTime?>)value).ValueChanged += changed;
                }
                else if (value is ValueBase<DateTimeOffset?>)
                {
                    ((ValueBase<DateTimeOffset?>)value).ValueChanged += changed;
                }
            }
        }

        private Dictionary<string, string> CollectValues()
        {
            // A null stored map puts ItemValues in collect mode, and a new instance each time
            // gives a fresh map.
            var values = new ItemValues(this, null);
            KeepValues(values);
            return values.Collected;
        }
    }

    public partial class ItemCache
    {
        /// <summary>Commits the changed values of the items of this cache.</summary>
        private void CommitItems()
        {
            // Distinct commits an item kept under several keys only once, and the list is a copy
            // taken before any commit runs.
            foreach (VaultItem item in m_Items.Values.OfType<VaultItem>().Distinct().ToList())
            {
                item.Commit();
            }
        }
    }

    public partial class Sequence
    {
        internal override void KeepValues(ItemValues values)
        {
            values.Keep("Title", () => Title, value => Title = value);
            values.Keep("Instrument", () => Instrument, value => Instrument = value);
            values.Keep("Server", () => Server, value => Server = value);
            values.Keep("InstrumentUri", () => InstrumentUri, value => InstrumentUri = value);
            values.Keep("TableLayout", () => TableLayout, value => TableLayout = value);
            values.Keep("PreferredReportDefinitionName", () => PreferredReportDefinitionName, value => PreferredReportDefinitionName = value);
            values.Keep("PreferredChannel", () => PreferredChannel, value => PreferredChannel = value);
            values.Keep("DesignatedSignatureStates", () => DesignatedSignatureStates, value => DesignatedSignatureStates = value);
            values.Keep("AcquisitionApproval", () => AcquisitionApproval, value => AcquisitionApproval = value);
            // Field definitions are kept before the field values and the injection fields after
            // them; injection items keep their own field values.
            values.KeepFields("CustomFields", CustomFields);
            foreach (ICustomFieldValue value in CustomFieldValues)
            {
                // Each custom value is keyed by "CustomField." followed by its field's mapping
                // name.
                values.Keep("CustomField." + value.CustomField.MappingName, value.Value);
            }
            values.KeepFields("InjectionCustomFields", InjectionCustomFields);
        }
    }

    public partial class Injection
    {
        internal override void KeepValues(ItemValues values)
        {
            // Every injection value is typed, so each one is watched and a change of any of them
            // commits at once.
            values.Keep("Type", Type);
            values.Keep("Status", Status);
            values.Keep("InjectTime", InjectTime);
            values.Keep("Guid", Guid);
            values.Keep("Identification", Identification);
            values.Keep("ReplicateId", ReplicateId);
            values.Keep("SpikeGroup", SpikeGroup);
            values.Keep("Category", Category);
            values.Keep("Comment", Comment);
            values.Keep("ConcentrationLevel", ConcentrationLevel);
            values.Keep("Position", Position);
            values.Keep("InjectVolume", InjectVolume);
            values.Keep("DilutionFactor", DilutionFactor);
            values.Keep("IstdAmount", IstdAmount);
            values.Keep("Weight", Weight);
            values.Keep("InstrumentMethodName", InstrumentMethodName);
            values.Keep("ProcessingMethodName", ProcessingMethodName);
            foreach (ICustomFieldValue value in CustomFieldValues)
            {
                values.Keep("CustomField." + value.CustomField.MappingName, value.Value);
            }
        }
    }

    public partial class InstrumentMethod
    {
        internal override void KeepValues(ItemValues values)
        {
            // None of these values is watched, so a change of one is stored only by a later
            // Commit.
            values.Keep("Title", () => Title, value => Title = value);
            values.Keep("Instrument", () => Instrument, value => Instrument = value);
            values.Keep("Server", () => Server, value => Server = value);
            values.Keep("InstrumentUri", () => InstrumentUri, value => InstrumentUri = value);
        }
    }

    public partial class ProcessingMethod
    {
        internal override void KeepValues(ItemValues values)
        {
            // Only the title is typed and watched, so a change of DisplaySettings is stored only
            // by a later Commit.
            values.Keep("Title", Title);
            values.Keep("DisplaySettings", () => DisplaySettings, value => DisplaySettings = value);
        }
    }

    public partial class Procedure
    {
        /// <summary>Keeps the eWorkflow and its sequence definition: the layout and its samples with their values.</summary>
        internal override void KeepValues(ItemValues values)
        {
            values.Keep("Description", () => Description, value => Description = value);
            values.Keep("ShowDescriptionAtLaunch", () => ShowDescriptionAtLaunch, value => ShowDescriptionAtLaunch = value);
            values.Keep("State", () => State, value => State = value);
            values.Keep("Type", Type);
            var definition = (SequenceDefinition)SequenceDefinition;
            values.Keep("SequenceLocation", () => definition.SequenceLocation, value => definition.SequenceLocation = value);
            values.Keep("SequenceName", () => definition.SequenceName, value => definition.SequenceName = value);
            values.Keep("PreferredReportDefinition", () => definition.PreferredReportDefinition, value => definition.PreferredReportDefinition = value);
            var single = (SingleInjectionSettings)definition.SingleInjection;
            values.Keep("AppendToExistingSequence", () => single.AppendToExistingSequence, value => single.AppendToExistingSequence = value);
            values.Keep("IncludeBracketBlock", () => single.IncludeBracketBlock, value => single.IncludeBracketBlock = value);
            values.Keep("IncludeFooterBlock", () => single.IncludeFooterBlock, value => single.IncludeFooterBlock = value);
            values.Keep("IncludeHeaderBlock", () => single.IncludeHeaderBlock, value => single.IncludeHeaderBlock = value);
            values.Keep("PreserveLayout", () => single.PreserveLayout, value => single.PreserveLayout = value);
            var layout = (SequenceLayout)definition.Layout;
            values.Keep("LayoutTableLayout", () => layout.TableLayout, value => layout.TableLayout = value);
            values.Keep("UseBracketBeforeSequenceFooter", () => layout.UseBracketBeforeSequenceFooter, value => layout.UseBracketBeforeSequenceFooter = value);
            values.Keep("UseBracketAfterSequenceHeader", () => layout.UseBracketAfterSequenceHeader, value => layout.UseBracketAfterSequenceHeader = value);
            values.Keep("MaxSamplesPerBracket", () => layout.MaxSamplesPerBracket, value => layout.MaxSamplesPerBracket = value);
            values.Keep("MaxBrackets", () => layout.MaxBrackets, value => layout.MaxBrackets = value);
            values.Keep("NumberOfAlternatingBrackets", () => layout.NumberOfAlternatingBrackets, value => layout.NumberOfAlternatingBrackets = value);
            IProcedureSampleList samples = layout.Samples;
            // The count is kept before the samples. When reading, its setter clears the list and
            // adds that many empty samples, so the loop below has one sample to fill for each
            // stored prefix: with "Samples" = 3, the keys under Sample0. to Sample2. are read.
            values.Keep("Samples", () => samples.Count, count =>
            {
                samples.Clear();
                for (int i = 0; i < count; i++)
                {
                    samples.Add(new ProcedureSample(string.Empty));
                }
            });
            for (int i = 0; i < samples.Count; i++)
            {
                var sample = (ProcedureSample)samples[i];
                // Each sample's values, including the ones its own KeepValues adds, sit under its
                // index, such as "Sample1.Name" for the second sample.
                ItemValues sampleValues = values.Below("Sample" + i + ".");
                sampleValues.Keep("Name", () => sample.Name, value => sample.Name = value);
                sampleValues.Keep("NumberOfInjections", sample.NumberOfInjections);
                sampleValues.Keep("InstrumentUri", () => sample.InstrumentUri, value => sample.InstrumentUri = value);
                sample.KeepValues(sampleValues);
            }
        }
    }
}
