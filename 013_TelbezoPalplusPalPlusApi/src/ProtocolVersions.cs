/*
 * Publishes one protocol version shared by four service interfaces.
 */
using System;

namespace Telbezo.Palplus.PalPlusApi
{
    public class ProtocolVersions
    {
        /// <summary>
        /// All four fields reference this single Version instance, so they always compare equal.
        /// </summary>
        private static readonly Version version = new Version("0.1.67");
        public static readonly Version RemotePalPlusMachineService_Version = version;
        public static readonly Version PalPlusMachineWebserviceStub_Version = version;
        public static readonly Version PalPlusEventingWebserviceStub_Version = version;
        public static readonly Version PalPlusSchedulerWebserviceStub_Version = version;
    }
}
