/*
 * Declares two data set layouts that the parser reads through their attributes: "STA" is given an
 * int element type and a count of 1024, and "STB" lists numbered fields with a meaning and a type
 * each. Both are serializable subclasses of DataSet.
 */
using System;

namespace ModuleCommunication
{
    [Serializable]
    [DataSetAttribute("STA")]
    [StatusFieldAttribute(typeof(int), 1024)]
    public class MeasureData1 : DataSet
    {
        public MeasureData1() : base() { }
    }

    /// <summary>
    /// Fields are keyed by order strings, with no entry "5"; the parser skips keys it cannot find
    /// without consuming bytes. The listed types add up to 38 bytes.
    /// </summary>
    [Serializable]
    [DataSetAttribute("STB")]
    [StatusFieldAttribute("0", "len", typeof(ushort))]
    [StatusFieldAttribute("1", "mwIndex", typeof(ushort))]
    [StatusFieldAttribute("2", "type", typeof(uint))]
    [StatusFieldAttribute("3", "sequence", typeof(uint))]
    [StatusFieldAttribute("4", "timeStamp", typeof(uint))]
    [StatusFieldAttribute("6", "refData", typeof(int))]
    [StatusFieldAttribute("7", "pmt1Data", typeof(int))]
    [StatusFieldAttribute("8", "pmt2Data", typeof(int))]
    [StatusFieldAttribute("9", "wavelengthEx", typeof(short))]
    [StatusFieldAttribute("10", "wavelengthEm", typeof(short))]
    [StatusFieldAttribute("11", "filterNr", typeof(byte))]
    [StatusFieldAttribute("12", "selectedDetector", typeof(byte))]
    [StatusFieldAttribute("13", "flags", typeof(int))]
    public class MeasureData : DataSet
    {
        /// <summary>
        /// Takes the record length from the parsed "len" field; unboxing to ushort needs that field
        /// to hold a ushort.
        /// </summary>
        public override int GetAmountOfRawBytes()
        {
            return (ushort)this.GetObjectByMeaning("len");
        }

        public MeasureData() : base() { }
    }
}
