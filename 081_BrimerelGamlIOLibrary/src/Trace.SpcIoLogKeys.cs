using System;
using GSpcIOLib;

namespace Brimerel.GamlIO.Library
{
    /// <summary>
    /// A trace: the spc log keys written with CopyToSpcIo
    /// </summary>
    public partial class Trace
    {
        /// <summary>
        /// Write the trace parameters to the spc log. Known keys are the log lines that CreateFromSpcIo
        /// read from an spc log ("LogTextSize n"): they go back as log lines. With addUnknownSpcIoLogKeys
        /// every other parameter, except the spc header values ("SPC_..."), is added as a key and value.
        /// </summary>
        private void AddSpcIoLogKeys(ref GSpcIO gspcIo, bool addUnknownSpcIoLogKeys)
        {
            foreach (Parameter parm in _parameters)
            {
                if (parm == null || string.IsNullOrWhiteSpace(parm.Name))
                {
                    continue;
                }
                if (parm.Name.StartsWith("LogTextSize", StringComparison.OrdinalIgnoreCase))
                {
                    gspcIo.AppendLogLine(parm.Value);
                }
                else if (addUnknownSpcIoLogKeys && !parm.Name.StartsWith("SPC_", StringComparison.OrdinalIgnoreCase))
                {
                    gspcIo.AppendLogKey(parm.Name, parm.Value);
                }
            }
        }
    }
}
