/*
 * Holds the data for a manual sequence. A ManualSequence keeps the run context it was created
 * with, an ordered list of items and a settable index into that list. Each item holds an ordered
 * list of name and value string pairs, added through AddParameter.
 */
using System.Collections.Generic;
using Mivotor.Torrerix.Symbols;

namespace Norrato.ThermalDesorber.Handlers
{
    internal class ManualSequence
    {
        /* ' Manual sequence items.
         */
        public List<ManualSequenceItem> SequenceItems { get; private set; }

        /* ' Index of the current sequence item.
         */
        public int RunningIndex { get; set; }

        /* ' The current DDK run context.
         */
        public IRunContext RunContext { get; private set; }

        /* ' Constructor.
         */
        public ManualSequence(IRunContext runContext)
        {
            this.RunContext = runContext;
            this.SequenceItems = new List<ManualSequenceItem>();
            // The index starts at the first position even while SequenceItems is still empty; it
            // is not tied to the list's count.
            this.RunningIndex = 0;
        }
    }

    internal class ManualSequenceItem
    {
        /* ' Parameters.
         */
        public List<ManualSequenceParameter> Parameters { get; private set; }

        /* ' Constructor.
         */
        public ManualSequenceItem()
        {
            this.Parameters = new List<ManualSequenceParameter>();
        }

        /* ' Add the parameters.
         */
        public void AddParameter(string name, string value)
        {
            // Parameters are appended in call order, and a repeated name adds a second entry
            // rather than replacing the first.
            this.Parameters.Add(new ManualSequenceParameter() { ParameterName = name, Value = value });
        }
    }

    internal class ManualSequenceParameter
    {
        /* ' Parameter name.
         */
        public string ParameterName { get; set; }

        /* ' Parameter value.
         */
        public string Value { get; set; }
    }
}
