/*
 * Fixes this build to one edition. Current always reports Brimerel, the extension namespace is the
 * Brimerel one, and the client identity token is the same value as the open-access token.
 */
using System;


namespace Telbezo.Palplus.PalPlusApi
{
    internal class EditionHelper
    {
        internal enum Editions
        {
            Agilent,
            Garvodor,
            TELBEZO,
            DEV,
            Velranor,
            Norrato,
            GalleVan,
            Calvetix,
            Brimerel,
            BrimerelLC,
            Waters
        }

        /// <summary>
        /// Hard-wired, so none of the other enum members is ever returned here.
        /// </summary>
        internal static Editions Current
        {
            get
            {
              return  Editions.Brimerel;
            }
        }

        internal static string GetExtensionNamespace()
        {
            return "Telbezo.Palplus.Extensions.Brimerel";
        }

        internal static Guid GetOpenAccessIdentityClientToken()
        {
            return new Guid("00000000-0000-0000-0000-000000000000");
        }

        internal static Guid GetClientIdentityToken()
        {
            return GetOpenAccessIdentityClientToken();
        }
    }
}
