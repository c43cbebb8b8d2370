/*
 * Wraps the positional string array exchanged as protocol information. Slot 0 holds the protocol
 * version, 1 the feature code, 2 the activity version, 3 the machine-object version and 4 an
 * optional change set. The parameterless constructor builds a five-slot default, while the other
 * wraps a received sequence that may be shorter.
 */
using System.Collections.Generic;
using System.Linq;

namespace Telbezo.Palplus.PalPlusApi
{
    /// <summary>
    /// Index (counting from position 1:Channel) used in PalProtocol
    /// </summary>
    public class ProtocolInformationWrapper
    {
        private readonly string[] _infos;

        /// <summary>
        /// Replaces nulls with empty strings in place and returns the internal array itself rather
        /// than a copy.
        /// </summary>
        public string[] ToArray()
        {
            for (int i = 0; i < _infos.Length; i++)
            {
                if (_infos[i] == null)
                {
                    _infos[i] = string.Empty;
                }
            }
            return _infos;
        }

        /// <summary>
        /// The properties index slots 0 to 3 directly, so a wrapped sequence needs at least four
        /// entries before they are read.
        /// </summary>
        public ProtocolInformationWrapper(IEnumerable<string> infos)
        {
            _infos = infos.ToArray();
        }

        public ProtocolInformationWrapper()
        {
            _infos = new string[5];
            _infos[0] = "ProtocolVersion:2.0.0";
            ActivityVersion = new System.Version(0, 0).ToString();
            MachineObjectVersion = new System.Version(0, 0).ToString();
        }

        public string Version
        {
            get { return _infos[0]; }
        }

        public string FeatureCode
        {
            get { return _infos[1]; }
            set { _infos[1] = value; }
        }

        public string ActivityVersion
        {
            get { return _infos[2]; }
            set { _infos[2] = value; }
        }

        public string MachineObjectVersion
        {
            get { return _infos[3]; }
            set { _infos[3] = value; }
        }

        /// <summary>
        /// This field is optional
        /// </summary>
        public string ChangeSet
        {
            // Reading tolerates an array shorter than five slots by returning an empty string.
            get { return ((_infos.Length<5)) ?string.Empty: _infos[4]; }
            set { _infos[4] = value; }
        }

        /// <summary>
        /// used only to write in device description file
        /// </summary>
        public string DescriptionVersion
        {
            // With the defaults and no change set this gives "_A0.0_M0.0", because a null argument
            // formats as empty.
            get { return string.Format("{2}_A{0}_M{1}", ActivityVersion, MachineObjectVersion, ChangeSet); }
        }
    }
}
