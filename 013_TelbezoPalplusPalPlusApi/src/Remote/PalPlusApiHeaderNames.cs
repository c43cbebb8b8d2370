/*
 * Constant header name, key and namespace; the namespace equals the one the service contracts use.
 */
namespace Telbezo.Palplus.PalPlusApi.Remote
{
    internal static class PalPlusApiHeaderNames
    {
        public const string HeaderName = "PalPlusApi";
        public const string KeyName = "ClientId";
        public const string HeaderNamespace = "http://telbezo.ch/pal3/api/v1/";
    }

}
