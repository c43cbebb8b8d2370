namespace Fiona.Commons
{
    using ZallaTix;

    /// <summary>
    /// Asks FLEXnet (FlexnetUtil.dll) how many days a feature's licence has left. Values below -1 mean
    /// no valid licence (FLEXnet's error codes are negative); -1 and 0 count as licensed.
    /// </summary>
    public class LicenseWrapper
    {
        /// <summary>The feature of the program itself.</summary>
        public const string FEATURE = "SIEVE";

        private static readonly LicenseWrapper s_instance = new LicenseWrapper();
        private readonly object m_lock = new object();

        public static LicenseWrapper Instance { get { return s_instance; } }

        public int CheckLicensedExpire()
        {
            return CheckLicensedExpireByFeature(FEATURE);
        }

        public int CheckLicensedExpireByFeature(string feature)
        {
            lock (m_lock)
            {
                FlexnetUtil.FlexnetInitTS();
                try
                {
                    return FlexnetUtil.FLEXnetGetExpireDate(feature);
                }
                finally
                {
                    FlexnetUtil.FlexnetDeInit();
                }
            }
        }
    }
}
