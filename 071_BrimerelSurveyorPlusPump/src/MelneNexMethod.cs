namespace Brimerel.SurveyorPlus.Pump
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Text;

    /// <summary>
    /// A pump program built in preflight: the initial and final flow and composition, the pressure
    /// limits (pump units), the program length and the time table of ramp points. ConvertToBinary
    /// packs it for MelneNexComm.Download, which frames it between "{B}" and "{E}":
    /// "KPROG=", the number of points (word), the initial flow, %B, %C, %D, the low and high
    /// pressure limits (floats), then per point its time in hundredths of a minute (word, hence the
    /// 655.35 min limit of preflight), its parameter (byte) and its value (float), all low byte first.
    /// </summary>
    internal class MelneNexMethod
    {
        private readonly List<MelneNexMethodStep> m_Steps = new List<MelneNexMethodStep>();

        public double? InitialFlow;
        public double? InitialPercentageB;
        public double? InitialPercentageC;
        public double? InitialPercentageD;
        public double? FinalFlow;
        public double? FinalPercentageB;
        public double? FinalPercentageC;
        public double? FinalPercentageD;
        public double? PressureMin;
        public double? PressureMax;
        public double? FinalTime;

        public void AddStep(MelneNexMethodStep step)
        {
            m_Steps.Add(step);
        }

        public byte[] ConvertToBinary()
        {
            MemoryStream stream = new MemoryStream();
            byte[] command = Encoding.ASCII.GetBytes("KPROG=");
            stream.Write(command, 0, command.Length);
            WriteWord(stream, (ushort)m_Steps.Count);
            WriteFloat(stream, InitialFlow ?? 0.0);
            WriteFloat(stream, InitialPercentageB ?? 0.0);
            WriteFloat(stream, InitialPercentageC ?? 0.0);
            WriteFloat(stream, InitialPercentageD ?? 0.0);
            WriteFloat(stream, PressureMin ?? 0.0);
            WriteFloat(stream, PressureMax ?? 0.0);
            foreach (MelneNexMethodStep step in m_Steps)
            {
                WriteWord(stream, (ushort)Math.Round(step.Time * 100.0));
                stream.WriteByte((byte)step.Param);
                WriteFloat(stream, step.Value);
            }
            return stream.ToArray();
        }

        /// <summary>
        /// Checks that a float packs in the pump's byte order (1.0 gives 00 00 80 3F).
        /// </summary>
        public void SelfTest()
        {
            MemoryStream stream = new MemoryStream();
            WriteFloat(stream, 1.0);
            byte[] bytes = stream.ToArray();
            if (bytes[0] != 0x00 || bytes[1] != 0x00 || bytes[2] != 0x80 || bytes[3] != 0x3F)
            {
                Trace.WriteLine("MelneNexMethod: floats are not packed low byte first.");
            }
        }

        private static void WriteWord(Stream stream, ushort value)
        {
            MelneNexComm.ByteArrayAsWord word = new MelneNexComm.ByteArrayAsWord();
            word.wValue = value;
            stream.WriteByte(word.bValue0);
            stream.WriteByte(word.bValue1);
        }

        private static void WriteFloat(Stream stream, double value)
        {
            MelneNexComm.ByteArrayAsFloat single = new MelneNexComm.ByteArrayAsFloat();
            single.fValue = (float)value;
            stream.WriteByte(single.bValue0);
            stream.WriteByte(single.bValue1);
            stream.WriteByte(single.bValue2);
            stream.WriteByte(single.bValue3);
        }
    }

    /// <summary>
    /// One point of a pump program: at Time (minutes) the parameter reaches Value.
    /// </summary>
    internal class MelneNexMethodStep
    {
        public enum Parameter : byte
        {
            FLOW = 0,
            BCONC = 1,
            CCONC = 2,
            DCONC = 3,
        }

        public MelneNexMethodStep(double time, Parameter param, double value)
        {
            Time = time;
            Param = param;
            Value = value;
        }

        public double Time { get; private set; }

        public Parameter Param { get; private set; }

        public double Value { get; private set; }
    }
}
