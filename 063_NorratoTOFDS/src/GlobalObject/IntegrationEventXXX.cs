using Norrato.TOFDS.Interop;
namespace Norrato.TOFDS.GlobalObject
{
    using System;
    using System.IO;

    /// <summary>
    /// Object for integration event
    /// Serialzation/Deserialzation available to store on proj file
    /// </summary>
    public class IntegrationEventXXX
    {
        /// <summary>
        /// Event Identifier
        /// See IntegrationManualEvent Enum definition for details
        /// </summary>
        public IntegrationManualEvent eventId;

        /// <summary>
        /// Name of Event
        /// </summary>
        public string eventName;

        /// <summary>
        /// Retention Time for Peak event, else is NaN
        /// </summary>
        public double retentionTime;

        /// <summary>
        /// Integration Event Start Time
        /// </summary>
        public double start;

        /// <summary>
        /// Integration Event Stop Time
        /// </summary>
        public double stop;

        /// <summary>
        /// Integration Value,
        /// for Zero level, value will 0.0 or else represents monitored ion
        /// for BLSK / BLSL, value will 0.0
        /// for PINM peak, value will target peak m/z monitored
        /// </summary>
        public double[] value;

        /// <summary>
        /// Y-intercept level for Start position on integration event
        /// </summary>
        public double startY;

        /// <summary>
        /// Y-intercept level for End position on integration event
        /// </summary>
        public double endY;

        /// <summary>
        /// Event enable state
        /// </summary>
        public bool enabled;

        /// <summary>
        /// Event support detection state
        /// </summary>
        public bool state;

        /// <summary>
        /// Event group name
        /// </summary>
        public string groupName;

        /// <summary>
        /// default null
        /// set to not null to add in a PDA style peak detector
        /// </summary>
        public DetectionType peakDetector = null;

        public IntegrationEventXXX(string sEvent)
        {
            //sEvent Split into string[] array
            //eventId start position 0
            //eventName start position 1
            //retentionTime start position 2
            //start start position 3
            //stop start position 4
            //value[] length start at position 5
            //values[] start position 6
            //startY start position endIndex[value.length + 6]
            //endY starrt position value.length + 7
            //enabled start position value.length + 8
            //state start position value.length + 9
            //groupName start position value.length + 10
            //peakDetectorpresent start at position value.length + 11
            //<peakDetector.PDA serial>
            //<peakDetector.Mass serial>
            //<peakDetector.MassTolerance.LoBound serial>
            //<peakDetector.MassTolerance.HiBound serial>
            //<peakDetector.Bounds.Start serial>
            //<peakDetector.Bounds.End serial>

            int index = 0;
            // The text form has no escaping, so a colon inside the event name, group name or
            // detector name shifts every later field and breaks parsing.
            string[] sControl = sEvent.Split(':');

            // Numbers here use Convert with the current culture, matching ToString, which also
            // formats with the current culture; text written under one culture may fail to parse
            // under another, for example when the decimal separator changes.
            this.eventId = (IntegrationManualEvent)Convert.ToInt32(sControl[0]);
            this.eventName = sControl[1];
            this.retentionTime = Convert.ToDouble(sControl[2]);
            this.start = Convert.ToDouble(sControl[3]);
            this.stop = Convert.ToDouble(sControl[4]);
            // The value count decides where every later field sits: with 2 values, startY is at 8,
            // endY at 9 and the detector flag at 13.
            int iValueCounter = Convert.ToInt32(sControl[5]);

            index = 6;
            bool bPDA;
            this.value = new double[iValueCounter];

            for (int i = 0; i < iValueCounter; i++)
            {
                this.value[i] = Convert.ToDouble(sControl[index]);
                index++;
            }

            this.startY = Convert.ToDouble(sControl[index++]);
            this.endY = Convert.ToDouble(sControl[index++]);
            // Flags are stored as "1" or "0"; anything other than "1" reads as false.
            this.enabled = sControl[index++].Equals("1");
            this.state = sControl[index++].Equals("1");
            this.groupName = sControl[index++];
            bPDA = (sControl[index++].Equals("1"));
            if (bPDA)
            {
                string PDAname = sControl[index++];
                // Placeholder mass, tolerance and bounds are replaced by the parsed fields below.
                this.peakDetector = new DetectionType(PDAname, value, double.MinValue, new Tolerance(0.5, 0.5), new DetectorBounds(0, 0));
                // double.MinValue is matched by its text form before converting, since its
                // formatted text may not convert back cleanly.
                this.peakDetector.Mass = sControl[index] == double.MinValue.ToString() ? double.MinValue :
                    Convert.ToDouble(sControl[index]);
                index++;
                this.peakDetector.MassTolerance.LoBound = Convert.ToDouble(sControl[index++]);
                this.peakDetector.MassTolerance.HiBound = Convert.ToDouble(sControl[index++]);
                string sStart = sControl[index++];
                // The last field has no trailing colon, so index is not advanced past it.
                string sEnd = sControl[index];
                this.peakDetector.Bounds.Start = Convert.ToDouble(sStart);
                this.peakDetector.Bounds.End = Convert.ToDouble(sEnd);
            }
        }

        /// <summary>
        /// Builds an event with a peak detector; retentionTime is NaN and groupName is left null,
        /// which Serialize stores as empty.
        /// </summary>
        public IntegrationEventXXX(IntegrationManualEvent eId, string sName, double dStart, double dStop,
            double dStartY, double dEndY, double[] dValue, double mass, Tolerance massTol, DetectorBounds bounds)
        {
            this.eventId = eId;
            this.eventName = sName;
            this.retentionTime = Double.NaN;
            this.start = dStart;
            this.stop = dStop;
            this.value = dValue;
            this.startY = dStartY;
            this.endY = dEndY;
            this.enabled = true;
            this.state = true;
            // The detector is given the same array reference as this.value, not a copy.
            this.peakDetector = new DetectionType(sName, dValue, mass, massTol, bounds);
        }

        public IntegrationEventXXX(IntegrationManualEvent eId, string sName,
            double dRT, double dStart, double dStop, double[] dValue,
            double dStartY, double dEndY, bool bEnabled, bool bState, string sGroup)
        {
            this.eventId = eId;
            this.eventName = sName;
            this.retentionTime = dRT;
            this.start = dStart;
            this.stop = dStop;
            this.value = dValue;
            this.startY = dStartY;
            this.endY = dEndY;
            this.enabled = bEnabled;
            this.state = bState;
            this.groupName = sGroup;
        }

        public IntegrationEventXXX(IntegrationManualEvent eId,
            double dRT, double dStart, double dStop, double[] dValue,
            double dStartY, double dEndY, bool bEnabled, bool bState, string sGroup)
        {
            this.eventId = eId;
            // The event name comes from the localized enum text, so it depends on the UI language
            // when the event is created.
            this.eventName = Localization.EnumString(eId);
            this.retentionTime = dRT;
            this.start = dStart;
            this.stop = dStop;
            this.value = dValue;
            this.startY = dStartY;
            this.endY = dEndY;
            this.enabled = bEnabled;
            this.state = bState;
            this.groupName = sGroup;
        }

        public IntegrationEventXXX(BinaryReader br)
        {
            this.Deserialize(br);
        }

        /// <summary>
        /// Leaves every field at its default, with value null; ToString reads value.Length and
        /// throws until value is set.
        /// </summary>
        public IntegrationEventXXX()
        {
            // do nothing here
        }

        public void Deserialize(BinaryReader br)
        {
            int i;
            short sVer = br.ReadInt16();

            this.eventId = (IntegrationManualEvent)br.ReadInt16();
            this.eventName = br.ReadString();
            this.retentionTime = br.ReadDouble();
            this.start = br.ReadDouble();
            this.stop = br.ReadDouble();

            if (sVer > 1)
            {
                int valueCounter = br.ReadInt32();
                this.value = new double[valueCounter];
                for (i = 0; i < valueCounter; i++)
                    this.value[i] = br.ReadDouble();
            }
            else
            {
                // Version 1 data stored exactly one value with no count prefix, so it is read back
                // as a one-element array.
                this.value = new double[] { br.ReadDouble() };
            }
            this.startY = br.ReadDouble();
            this.endY = br.ReadDouble();
            this.enabled = br.ReadBoolean();
            this.state = br.ReadBoolean();
            this.groupName = br.ReadString();
            // Cleared first so an instance that is deserialized again does not keep a detector
            // from earlier data when the new data has none.
            peakDetector = null;
            if (sVer > 2)
            {
                bool bPresent = br.ReadBoolean();
                if (bPresent)
                {
                    // Mass, tolerance and bounds are built with placeholders and then overwritten;
                    // for version 3 data the bounds stay at (0, 0) because that version never
                    // wrote them.
                    peakDetector = new DetectionType(br.ReadString(), value, double.MinValue, new Tolerance(0.5, 0.5), new DetectorBounds(0, 0));
                    this.peakDetector.Mass = br.ReadDouble();
                    this.peakDetector.MassTolerance.LoBound = br.ReadDouble();
                    this.peakDetector.MassTolerance.HiBound = br.ReadDouble();
                    if (sVer > 3)
                    {
                        this.peakDetector.Bounds.Start = br.ReadDouble();
                        this.peakDetector.Bounds.End = br.ReadDouble();
                    }
                }
            }
            return;
        }

        public void Serialize(BinaryWriter bw)
        {
            // Version 4 is always written and every block below is written unconditionally;
            // Deserialize reads the value-count array only when the version is above 1, the
            // detector flag above 2, and the detector bounds above 3, so any new field must be
            // appended after these and read behind a higher version check.
            bw.Write((Int16)4); // always step up this for backward compatible
            bw.Write((Int16)this.eventId);
            bw.Write(this.eventName);
            bw.Write(this.retentionTime);
            bw.Write(this.start);
            bw.Write(this.stop);
            // A null value array is written as count 0, so it reads back as an empty array rather
            // than null.
            if (this.value == null)
            {
                bw.Write((Int32)0);
            }
            else
            {
                bw.Write(this.value.Length);
                for (int i = 0; i < this.value.Length; i++)
                    bw.Write(this.value[i]);
            }
            bw.Write(this.startY);
            bw.Write(this.endY);
            bw.Write(this.enabled);
            bw.Write(this.state);
            // BinaryWriter.Write(string) throws on null, so a missing group name is stored as an
            // empty string; it reads back as empty, not null.
            bw.Write(string.IsNullOrEmpty(this.groupName) ? string.Empty : this.groupName);
            byte pdaPresent = (byte)(this.peakDetector == null ? 0 : 1);
            // The flag is stored as a bool, matching ReadBoolean in Deserialize.
            bw.Write(pdaPresent != 0);
            if (this.peakDetector != null)
            {
                // Same null guard as the group name; a null detector name reads back as empty.
                bw.Write(string.IsNullOrEmpty(this.peakDetector.PDA) ? "" : this.peakDetector.PDA);
                bw.Write(this.peakDetector.Mass);
                bw.Write(this.peakDetector.MassTolerance.LoBound);
                bw.Write(this.peakDetector.MassTolerance.HiBound);
                bw.Write(this.peakDetector.Bounds.Start);
                bw.Write(this.peakDetector.Bounds.End);
            }
        }

        /// <summary>
        /// Overloading ToString() method for serialize
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // sEvent Split into string[] array
            // eventId start position 0
            // eventName start position 1
            // retentionTime start position 2
            // start start position 3
            // stop start position 4
            // value[].Length at position 5
            // values[] start position 6
            // startY start position endIndex[value.length + 6]
            // endY starrt position value.length + 7
            // enabled start position value.length + 8
            // state start position value.length + 9
            // groupName start position value.length + 10
            // peakPresent start position value.length + 11
            // <_PDA.Name> start position value.length + 12
            // <_PDA.Mass> start position value.length + 13
            // <_PDA.MassTolerance.LoBound> start position value.length + 14
            // <_PDA.MassTolerance.HiBound> start position value.length + 15
            // <peakDetector.Bounds.Start> start position value.length + 16
            // <peakDetector.Bounds.End> start position value.length + 17

            string _desc = (int)this.eventId + ":";
            _desc += this.eventName + ":";
            _desc += this.retentionTime + ":";
            _desc += this.start + ":";
            _desc += this.stop + ":";
            // Unlike Serialize, there is no null check here, so a null value array throws.
            int valueCounter = this.value.Length;
            _desc += valueCounter + ":";
            for (int i = 0; i < this.value.Length; i++)
                _desc += this.value[i] + ":";
            _desc += this.startY + ":";
            _desc += this.endY + ":";
            _desc += (this.enabled ? "1:" : "0:");
            _desc += (this.state ? "1:" : "0:");
            _desc += this.groupName + ":";
            // The flag is the last field when there is no detector; otherwise the separator is
            // added before the detector fields so that none end in a trailing colon, matching the
            // string constructor.
            _desc += (this.peakDetector == null ? "0" : "1");
            var _pda = this.peakDetector;
            if (_pda != null)
            {
                string seperator = ":";
                _desc += seperator + _pda.PDA + seperator;
                _desc += this.peakDetector.Mass + ":";
                _desc += this.peakDetector.MassTolerance.LoBound + ":";
                _desc += this.peakDetector.MassTolerance.HiBound + ":";
                _desc += this.peakDetector.Bounds.Start + ":";
                _desc += this.peakDetector.Bounds.End;
            }
            return _desc;
        }
    }
}
