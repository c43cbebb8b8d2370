/*
 * Plain data holders with no logic. One gathers per-run method mode, sequence, method data, flags,
 * position, volume, cache and missing parameters; the other ties a method property entry and
 * variable name to its value in string and numeric forms.
 */
using System.Collections.Generic;
using Norrato.ThermalDesorber.Handlers;
using Norrato.ThermalDesorber.Symbols;
using BonanzaMethod = Norrato.TOFDS.Instrument.BonanzaTDInstrument.BonanzaVolatileData;



namespace Norrato.ThermalDesorber {
    internal class NorratoTDCustomData {
        public MethodMode MethodMode { get; set; }
        public ManualSequence ManualSequence { get; set; }
        public BonanzaMethod MethodData;
        public bool SkipBlank { get; set; }
        public List<InjectionVariableValue> InjectionVariableValues { get; set; }
        public bool MethodSent { get; set; }

        public int? Position { get; set; }
        public double? Volume { get; set; }
        /// <summary>
        /// The Specified flags are kept apart from the nullable values, and setting one leaves the
        /// other unchanged.
        /// </summary>
        public bool PositionSpecified { get; set; }
        public bool VolumeSpecified { get; set; }

        public Dictionary<string, string> ParameterCache { get; set; }
        
        public List<BonanzaPropertyEntry> MissingParameters { get; set; }
    }
    
    internal class InjectionVariableValue {
        public MethodPropertyEntry TargetProperty { get; set; }
        public string VariableName { get; set; }
        public string BonanzaValue { get; set; }
        public double? Number { get; set; }
        public string ChromeleonValue { get; set; }
    }
}
