/*
 * Benchmarks data set parsing: Main fills 4096 bytes with the value 1, parses them into "STA" data
 * sets once to build a DataPackage, then parses them 1000 more times and prints the count, size
 * and elapsed milliseconds. ParseDataSets reads the field attributes of the data set type and
 * decodes the bytes as big-endian values by filling overlapping byte fields of explicit-layout
 * unions. A type described by one unnamed array field is read as repeated fixed-length arrays; any
 * other type is read as repeated records of numbered fields. Parse3DD decodes big-endian 32-bit
 * integers with arithmetic instead of unions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ModuleCommunication.Properties;
using System.Runtime.InteropServices;

namespace ModuleCommunication
{
    class Program
    {
        /// <summary>
        /// Byte fields overlap the integer fields, so writing bytes and reading result reinterprets
        /// them without arithmetic. On little-endian hardware byte0 is the least significant byte,
        /// which is the order the parser relies on.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        protected struct UnionInt16
        {
            [FieldOffset(0)]
            public byte byte0;
            [FieldOffset(1)]
            public byte byte1;
     
            [FieldOffset(0)]
            public short result;
            [FieldOffset(0)]
            public ushort uresult;
        }

        [StructLayout(LayoutKind.Explicit)]
        protected struct UnionInt32
        {
            [FieldOffset(0)]
            public byte byte0;
            [FieldOffset(1)]
            public byte byte1;
            [FieldOffset(2)]
            public byte byte2;
            [FieldOffset(3)]
            public byte byte3;

            [FieldOffset(0)]
            public int result;
            [FieldOffset(0)]
            public uint uresult;
        }

        [StructLayout(LayoutKind.Explicit)]
        protected struct UnionInt64
        {
            [FieldOffset(0)]
            public byte byte0;
            [FieldOffset(1)]
            public byte byte1;
            [FieldOffset(2)]
            public byte byte2;
            [FieldOffset(3)]
            public byte byte3;
            [FieldOffset(4)]
            public byte byte4;
            [FieldOffset(5)]
            public byte byte5;
            [FieldOffset(6)]
            public byte byte6;
            [FieldOffset(7)]
            public byte byte7;

            [FieldOffset(0)]
            public long result;
            [FieldOffset(0)]
            public ulong uresult;
        }



        static void Main(string[] args)
        {
            // Every byte is 1, so each decoded Int32 is 0x01010101, which is 16843009.
            byte[] data = new byte[4096];
            for (int i = 0; i < 4096; i++)
            {
                data[i] = 1;
            }
            string dataSetType = "STA";

            // Looks the type up by the tag given in its DataSet attribute, such as "STA".
            Type d = DataSet.GetDataSetType(dataSetType);

            List<DataSet> dataSets = ParseDataSets(d, data);

            DataPackage od1 = new DataPackage(dataSetType, 123, 456, dataSets);

           // Only the 1000 repeat parses are timed; the first parse and the DataPackage
           // construction happen before the clock starts.
           DateTime 
                start = DateTime.UtcNow;
            for (int i = 0; i < 1000; i++)
            {
                dataSets = ParseDataSets(d, data);
            }
            TimeSpan 
                ts = DateTime.UtcNow - start;
            Console.WriteLine("{0} -> {1}: {2} data set(s) in {3} bytes, parsed 1000 times in {4:F0} ms", dataSetType, d, dataSets.Count, data.Length, ts.TotalMilliseconds);
        }

        /// <summary>
        /// Reads 1024 big-endian integers of four bytes each, so it consumes 4096 bytes from the
        /// start of data and needs at least that many.
        /// </summary>
        internal static void Parse3DD(int frameTimeMilliSeconds, byte[] data, int demoOffsetMs, bool isAutozero)
        {
            // 4 kByte data: 1024 Integer
            int dataCount = 2048/2;

            int[] results = new int[dataCount];

            int index = 0;
            for (int i = 0; i < dataCount; i++)
            {
                // Example: bytes 0x00, 0x00, 0x01, 0x02 give 0*16777216 + 0*65536 + 1*256 + 2 =
                // 258.
                results[i] = data[index++] * 256 * 256 * 256
                           + data[index++] * 256 * 256
                           + data[index++] * 256
                           + data[index++];
            }
        }

        /// <summary>
        /// Returns every data set decoded before the input ran out or an error occurred; a
        /// truncated last set is dropped because the exception is swallowed below.
        /// </summary>
        static private List<DataSet> ParseDataSets(Type dataSetType, byte[] data)
        {
            var dataFieldAttribute = DataSet.GetFieldAttribute(dataSetType);

            // Each union is reused for every value; each read overwrites all bytes of the width
            // that is read back, so nothing carries over between values.
            var unionInt16 = default(UnionInt16);
            var unionInt32 = default(UnionInt32);
            var unionInt64 = default(UnionInt64);

            var result = new List<DataSet>();

            int index = 0;
            int count = data.Length;

            try
            {
                // Array layout applies only when the single attribute has the empty key and is
                // marked as an array.
                if (dataFieldAttribute.Count == 1 
                    && dataFieldAttribute.ContainsKey("")
                    && dataFieldAttribute[""].IsArray)
                {
                    // Each pass reads ArrayLength elements. Example: 1024 Int32 elements take 4096
                    // bytes, so the 4096-byte input yields exactly one set and the loop ends with
                    // index equal to count.
                    do
                    {
                        DataSet dataSet = null;
                        StatusFieldAttribute fieldAttribute = dataFieldAttribute[""];
                        var len = fieldAttribute.ArrayLength;
                        object[] objects = new object[len];//raw packetData
                        ElementType packetDataElementType = fieldAttribute.ElementType;
                        switch (packetDataElementType)
                        {
                            case ElementType.Byte:
                                {
                                    for (int i = 0; i < len; i++)
                                    {
                                        objects[i] = data[index++];
                                    };
                                    break;
                                }
                            case ElementType.Int16:
                                {
                                    for (int i = 0; i < len; i++)
                                    {
                                        // The first byte of a pair goes into the high byte, giving
                                        // big-endian order: bytes 0x01, 0x02 become 258.
                                        unionInt16.byte1 = data[index++];
                                        unionInt16.byte0 = data[index++];
                                        objects[i] = unionInt16.result;
                                    };
                                    break;
                                }
                            case ElementType.UInt16:
                                {
                                    for (int i = 0; i < len; i++)
                                    {
                                        unionInt16.byte1 = data[index++];
                                        unionInt16.byte0 = data[index++];
                                        objects[i] = unionInt16.uresult;
                                    };
                                    break;
                                }
                            case ElementType.Int32:
                                {
                                    for (int i = 0; i < len; i++)
                                    {
                                        unionInt32.byte3 = data[index++];
                                        unionInt32.byte2 = data[index++];
                                        unionInt32.byte1 = data[index++];
                                        unionInt32.byte0 = data[index++];
                                        objects[i] = unionInt32.result;
                                    };
                                    break;
                                }
                            case ElementType.UInt32:
                                {
                                    for (int i = 0; i < len; i++)
                                    {
                                        unionInt32.byte3 = data[index++];
                                        unionInt32.byte2 = data[index++];
                                        unionInt32.byte1 = data[index++];
                                        unionInt32.byte0 = data[index++];
                                        objects[i] = unionInt32.uresult;
                                    };
                                    break;
                                }
                            case ElementType.Int64:
                                {
                                    for (int i = 0; i < len; i++)
                                    {
                                        unionInt64.byte7 = data[index++];
                                        unionInt64.byte6 = data[index++];
                                        unionInt64.byte5 = data[index++];
                                        unionInt64.byte4 = data[index++];
                                        unionInt64.byte3 = data[index++];
                                        unionInt64.byte2 = data[index++];
                                        unionInt64.byte1 = data[index++];
                                        unionInt64.byte0 = data[index++];
                                        objects[i] = unionInt64.result;
                                    };
                                    break;
                                }
                            case ElementType.UInt64:
                                {
                                    for (int i = 0; i < len; i++)
                                    {
                                        unionInt64.byte7 = data[index++];
                                        unionInt64.byte6 = data[index++];
                                        unionInt64.byte5 = data[index++];
                                        unionInt64.byte4 = data[index++];
                                        unionInt64.byte3 = data[index++];
                                        unionInt64.byte2 = data[index++];
                                        unionInt64.byte1 = data[index++];
                                        unionInt64.byte0 = data[index++];
                                        objects[i] = unionInt64.uresult;
                                    };
                                    break;
                                }
                            default:
                                {
                                    // An unsupported element type ends parsing, because the break
                                    // below leaves the loop without building a set.
                                    objects = null;
                                    break;
                                }
                        }
                        if (objects == null) break;
                        dataSet = Activator.CreateInstance(dataSetType) as DataSet;
                        dataSet.SetObjectData(objects, "MivotorFirmwarePlatformFormatter");
                        result.Add(dataSet);
                    } while (index < count);
                }
                else
                {
                    // Record layout reads fields in the order of their keys "0", "1", "2" and so
                    // on, one record per pass.
                    do
                    {
                        DataSet dataSet = null;
                        Dictionary<string, Object> info = new Dictionary<string, object>();
                        for (int i = 0; i < dataFieldAttribute.Count; i++)
                        {
                            if (dataFieldAttribute == null) continue;
                            if (!dataFieldAttribute.ContainsKey(i.ToString())) continue;
                            if (dataFieldAttribute[i.ToString()] == null) continue;
                            StatusFieldAttribute fieldAttribute = dataFieldAttribute[i.ToString()];
                            if (fieldAttribute == null) continue;
                            ElementType packetDataElementType = fieldAttribute.ElementType;
                            switch (packetDataElementType)
                            {
                                case ElementType.Byte:
                                    {
                                        // Values are stored under the field's meaning, the name
                                        // later used to look them up, as "len" is in MeasureData.
                                        info[fieldAttribute.Meaning] = data[index++];
                                        break;
                                    }
                                case ElementType.Int16:
                                    {
                                        unionInt16.byte1 = data[index++];
                                        unionInt16.byte0 = data[index++];
                                        info[fieldAttribute.Meaning] = unionInt16.result;
                                        break;
                                    }
                                case ElementType.UInt16:
                                    {
                                        unionInt16.byte1 = data[index++];
                                        unionInt16.byte0 = data[index++];
                                        info[fieldAttribute.Meaning] = unionInt16.uresult;
                                        break;
                                    }
                                case ElementType.Int32:
                                    {
                                        unionInt32.byte3 = data[index++];
                                        unionInt32.byte2 = data[index++];
                                        unionInt32.byte1 = data[index++];
                                        unionInt32.byte0 = data[index++];
                                        info[fieldAttribute.Meaning] = unionInt32.result;
                                        break;
                                    }
                                case ElementType.UInt32:
                                    {
                                        unionInt32.byte3 = data[index++];
                                        unionInt32.byte2 = data[index++];
                                        unionInt32.byte1 = data[index++];
                                        unionInt32.byte0 = data[index++];
                                        info[fieldAttribute.Meaning] = unionInt32.uresult;
                                        break;
                                    }
                                case ElementType.Int64:
                                    {
                                        unionInt64.byte7 = data[index++];
                                        unionInt64.byte6 = data[index++];
                                        unionInt64.byte5 = data[index++];
                                        unionInt64.byte4 = data[index++];
                                        unionInt64.byte3 = data[index++];
                                        unionInt64.byte2 = data[index++];
                                        unionInt64.byte1 = data[index++];
                                        unionInt64.byte0 = data[index++];
                                        info[fieldAttribute.Meaning] = unionInt64.result;
                                        break;
                                    }
                                case ElementType.UInt64:
                                    {
                                        unionInt64.byte7 = data[index++];
                                        unionInt64.byte6 = data[index++];
                                        unionInt64.byte5 = data[index++];
                                        unionInt64.byte4 = data[index++];
                                        unionInt64.byte3 = data[index++];
                                        unionInt64.byte2 = data[index++];
                                        unionInt64.byte1 = data[index++];
                                        unionInt64.byte0 = data[index++];
                                        info[fieldAttribute.Meaning] = unionInt64.uresult;
                                        break;
                                    }
                                default:
                                    break;
                            }
                        }
                        // A record that read no field consumed no bytes, so stopping here keeps
                        // the loop from running forever.
                        if (info.Count <= 0)
                        {
                            break;
                        }
                        dataSet = Activator.CreateInstance(dataSetType) as DataSet;
                        dataSet.SetObjectData(info, "MivotorFirmwarePlatformFormatter");
                        result.Add(dataSet);
                    } while (index < (count - 1));
                }
            }
            catch (Exception)
            {

            }

            return result;
        }
    }
}
