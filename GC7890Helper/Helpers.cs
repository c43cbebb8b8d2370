using System.Globalization;
using Mivotor.Torrerix.Symbols;

namespace GC7890Helper
{
    /// <summary>Compares one model or type name of the driver's configuration with the GC's.</summary>
    public static class ConfigCompareHelper
    {
        /// <summary>True when both names are the same; otherwise the device audits the mismatch as an error.</summary>
        public static bool CheckModelName(IDevice device, string configuredName, string installedName, string what)
        {
            if (string.Equals(configuredName ?? string.Empty, installedName ?? string.Empty))
                return true;
            if (device != null)
                device.AuditMessage(AuditLevel.Error, string.Format(CultureInfo.CurrentCulture,
                    "{0}: the configuration has '{1}', the GC has '{2}'. Update the configuration.", what, configuredName, installedName));
            return false;
        }
    }

    /// <summary>Reads the integer parameters of a command as the text the GC's sample-prep steps take.</summary>
    public static class CommandParameterHelper
    {
        /// <summary>The values of the named parameters in order; an empty text for a parameter that is missing or not set.</summary>
        public static string[] GetIntParameterAsStrings(CommandEventArgs args, ICommand command, string[] parameterNames)
        {
            string[] values = new string[parameterNames.Length];
            for (int i = 0; i < parameterNames.Length; i++)
            {
                IIntParameterValue value = args.ParameterValue(command.FindParameter(parameterNames[i])) as IIntParameterValue;
                values[i] = value != null && value.Value.HasValue ? value.Value.Value.ToString(CultureInfo.InvariantCulture) : string.Empty;
            }
            return values;
        }
    }

    /// <summary>The attribute by which a device tells the host's method that it is coupled to a GC module.</summary>
    public static class GC7890Device
    {
        public const short CoupledMethodeDeviceType = 1056;
        public const char CoupledDeviceTypeID = (char)1;
    }
}
