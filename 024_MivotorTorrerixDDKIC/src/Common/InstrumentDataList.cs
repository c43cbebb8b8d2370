using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Mivotor.Torrerix.DDK.IC.Common
{
    /// <summary>
    /// One instrument of an instrument map: its InstrumentID bit and its name.
    /// </summary>
    public class InstrumentData
    {
        public InstrumentData(InstrumentID id, string name)
        {
            ID = id;
            Name = name;
        }

        public InstrumentID ID { get; }

        public string Name { get; }

        /// <summary>The folder that holds the instrument's own configuration files.</summary>
        public string ConfigFolder => GetConfigFolder(Name);

        /// <summary>%ProgramData%\Mivotor\Torrerix\Instruments\&lt;instrument name&gt;</summary>
        public static string GetConfigFolder(string instrumentName)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Mivotor", "Torrerix", "Instruments", instrumentName);
        }

        /// <summary>The full name of a configuration file of the named instrument.</summary>
        public static string GetFullFileName(string instrumentName, string fileName)
        {
            return Path.Combine(GetConfigFolder(instrumentName), fileName);
        }

        /// <summary>The map as binary digits, highest bit first, e.g. 5 gives "101".</summary>
        public static string GetBitMapBinary(long instrumentMap)
        {
            return Convert.ToString(instrumentMap, 2);
        }
    }

    /// <summary>
    /// The instruments of an instrument map that the host knows by name.
    /// </summary>
    public class InstrumentDataList : List<InstrumentData>
    {
        public InstrumentDataList()
        {
        }

        public InstrumentDataList(IInstrumentInfo instrumentInfo, long instrumentsMap)
        {
            Init(instrumentInfo.GetInstrumentName, instrumentsMap);
        }

        /// <summary>The map of the instruments in the list.</summary>
        public long InstrumentsMap => this.Aggregate(0L, (map, instrument) => map | (long)instrument.ID);

        /// <summary>Fills the list with the instruments of the map that the DDK knows by name.</summary>
        public void Init(IDDK ddk, long instrumentsMap)
        {
            Init(ddk.GetInstrumentName, instrumentsMap);
        }

        /// <summary>The names of the instruments, separated by commas.</summary>
        public string GetNames() => string.Join(CommonConstants.Comma, this.Select(instrument => instrument.Name));

        private void Init(Func<InstrumentID, string> getInstrumentName, long instrumentsMap)
        {
            Clear();
            for (var bit = 0; bit < 64; bit++)
            {
                var id = (InstrumentID)(1L << bit);
                if ((instrumentsMap & (long)id) == 0)
                {
                    continue;
                }

                var name = getInstrumentName(id);
                if (!string.IsNullOrEmpty(name))
                {
                    Add(new InstrumentData(id, name));
                }
            }
        }
    }
}
