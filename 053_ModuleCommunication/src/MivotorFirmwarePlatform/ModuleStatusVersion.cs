/*
 * Status record that carries the module's version text as its single field "0". The string
 * constructor stores the given text under that key through SetObjectData; the parameterless
 * constructor sets nothing itself.
 */
using System;
using System.Collections.Generic;

namespace ModuleCommunication.MivotorFirmwarePlatform
{

    /// <summary>
    /// format:
    /// "&lt;Type&gt;&lt;FirmwareVersion&gt;"
    /// </summary>
    [StatusAttribute("Version")]
    [StatusFieldAttribute("0", "content", typeof(System.String))]
    public class ModuleStatusVersion : ModuleStatus
    {
        public ModuleStatusVersion()
        {
        }
        public ModuleStatusVersion(string version)
        {
            var objectData = new Dictionary<string, object>();
            objectData["0"] = version;
            SetObjectData(objectData, "");
        }
    }
}
