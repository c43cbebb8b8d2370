/*
 * Groups consumables by name, tying each group to one configured pump, that pump's instrument, a
 * flow path value taken from the instrument, and its own valves and RFID tags. ConsumableGroups
 * holds the groups for a single instrument. Init must run before Add, and Add checks that the pump
 * belongs to that instrument before it finds or creates a group. Repeating a name with the same
 * pump returns the existing group, while a different pump raises a configuration error.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Mivotor.Torrerix.DDK.IC.CommonV2;

namespace Mivotor.Torrerix.DDK.IC.CDM
{
    internal class ConsumableGroup
    {
        private readonly Instrument m_Instrument;
        private readonly uint m_FlowPath;
        private readonly string m_Name;
        private readonly Pump m_Pump;
        private readonly Valves m_Valves;
        private readonly List<RfidTag> m_Tags;

        /// <summary>
        /// All checks run before any field is set, so a rejected call never reaches AddFlowPath;
        /// each constructed group calls it exactly once.
        /// </summary>
        public ConsumableGroup(string name, Pump pump, int flowPathIndex)
        {
            if (String.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }
            if (pump == null)
            {
                throw new ArgumentNullException("pump");
            }
            if (!pump.IsConfigured)
            {
                throw new ArgumentException(pump.LogName + " is not configured");
            }
            this.m_Name = name;
            this.m_Pump = pump;
            this.m_Instrument = pump.Instrument;
            // The configured check comes first, so an unconfigured pump reports that reason rather
            // than the null instrument.
            if (this.m_Instrument == null) { throw new InvalidOperationException(pump.LogName + " pump.Instrument is Null"); }
            // The returned value is stored unchanged and exposed through FlowPath and
            // FlowPathBinary.
            this.m_FlowPath = m_Instrument.AddFlowPath(0, flowPathIndex);
            this.m_Valves = new Valves();
            this.m_Tags = new List<RfidTag>();
        }

        public uint FlowPath
        {
            get
            {
                return m_FlowPath;
            }
        }

        public string FlowPathBinary
        {
            get
            {
                // The width argument of 32 matches the bit size of the uint flow path.
                return Property.GetBinaryDisplayText(m_FlowPath, 32);
            }
        }

        public Instrument Instrument
        {
            get
            {
                return this.m_Instrument;
            }
        }

        public string Name
        {
            get
            {
                return this.m_Name;
            }
        }

        public Pump Pump
        {
            get
            {
                return this.m_Pump;
            }
        }

        public Valves Valves
        {
            get
            {
                return this.m_Valves;
            }
        }

        /// <summary>
        /// Returns the live list, so callers change the group's tags directly.
        /// </summary>
        public IList<RfidTag> Tags
        {
            get
            {
                return this.m_Tags;
            }
        }
    }

    internal class ConsumableGroups : List<ConsumableGroup>
    {
        Instrument m_Instrument;
        public ConsumableGroups()
            : base()
        {

        }

        public void Init(Instrument instrument)
        {
            if (instrument == null)
            {
                throw new ArgumentNullException("instrument");
            }
            this.m_Instrument = instrument;
        }

        /// <summary>
        /// instrumentGroupsCount becomes the flow path index only when a new group is created; it
        /// is ignored when the name already exists.
        /// </summary>
        public ConsumableGroup Add(string name, Pump pump, int instrumentGroupsCount)
        {
            if (m_Instrument == null)
            { throw new InvalidOperationException("m_Instrument"); }
            
            if (String.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }

            if (pump == null)
            {
                throw new ArgumentNullException("pump");
            }

            var instrument = pump.Instrument;
            if (instrument == null || !pump.IsConfigured)
            {
                throw new ArgumentException(pump.LogName + " is not configured and cannot be assigned to a group");
            }

            // This is a reference comparison: the pump must point to the same Instrument object
            // that was passed to Init.
            if (instrument != this.m_Instrument)
            {
                throw new ArgumentException(pump.LogName + " is assigned to instrument \"" + instrument.Name + "\" and this group is created for instrument \"" + this.m_Instrument.Name + "\"");
            }

            ConsumableGroup group = this.GetItem(name);
            if (group == null)
            {
                group = new ConsumableGroup(name, pump, instrumentGroupsCount);
                // This resolves to List.Add, not this overload, because the argument is a
                // ConsumableGroup.
                this.Add(group);
            }
            else if (group.Pump != pump)
            {
                throw new ConsumablesConfigurationException(String.Format(CultureInfo.CurrentCulture,
                    Mivotor.Torrerix.DDK.IC.CDM.Properties.ConfigError.ConsumableGroupIsAlreadyDefinedWithDifferentPump,
                    name, group.Pump.Name, pump.Name));
                
            }
            return group;
        }

        public ConsumableGroup GetItem(string name)
        {
            // This is a case-sensitive ordinal match. It returns null when no group has the name,
            // which Add treats as the case to create one.
            return this.FirstOrDefault(item => item.Name == name);
        }
    }
}
