/*
 * Carries a run context into a method-build handler and carries back the values that handler fills
 * in: blank skipping, position, volume and their specified flags, the parameter cache and missing
 * parameters, along with a manual sequence created fresh for that run context at construction.
 */
using System;
using System.Collections.Generic;
using Mivotor.Torrerix.Symbols;
using Norrato.ThermalDesorber.Properties;

namespace Norrato.ThermalDesorber.Handlers
{
    class MethodBuildEventArgs : EventArgs
    {
        public IRunContext RunContext{ get; private set; }

        public ManualSequence ManualSequence { get; private set; }

        public bool SkipBlank { get; set; }

        public int? Position { get; set; }

        public double? Volume { get; set; }

        public bool PositionSpecified { get; set; }

        public bool VolumeSpecified { get; set; }

        public Dictionary<string, string> ParameterCache { get; set; }

        public List<Norrato.ThermalDesorber.Symbols.BonanzaPropertyEntry> MissingParameters { get; set; }

        public MethodBuildEventArgs(IRunContext runContext)
        {
            RunContext = runContext;
            ManualSequence = new ManualSequence(runContext);
        }
    }
}
