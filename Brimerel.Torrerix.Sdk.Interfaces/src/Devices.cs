using System;
using Brimerel.Torrerix.Sdk.Interfaces.Common;

namespace Brimerel.Torrerix.Sdk.Interfaces.Devices
{
    /// <summary>A device plug-in could not be loaded by the driver host.</summary>
    public class PlugInLoadException : SdkException
    {
        public PlugInLoadException(Exception innerException) : base(innerException?.Message, innerException) { }
    }
}
