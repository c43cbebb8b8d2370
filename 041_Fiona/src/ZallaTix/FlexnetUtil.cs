/*
 * Declares static P/Invoke entry points into one native library, so managed code calls them as
 * ordinary static methods of this class. Every import except the last marshals its strings as
 * ANSI. The integer results are passed back unchanged, and their meaning comes from the native
 * side.
 */
namespace ZallaTix
{
    using System.Runtime.InteropServices;
    public class FlexnetUtil
    {
        [DllImport("FlexnetUtil.dll", CharSet = CharSet.Ansi)]
        public static extern int GenerateRequestXml(string pathName, string expire);

        [DllImport("FlexnetUtil.dll", CharSet = CharSet.Ansi)]
        public static extern int ProcessResponseXmlActivation(string pathName);

        [DllImport("FlexnetUtil.dll", CharSet = CharSet.Ansi)]
        public static extern int FlexnetInitTS();

        [DllImport("FlexnetUtil.dll", CharSet = CharSet.Ansi)]
        public static extern int FLEXnetGetExpireDate(string feature);

        [DllImport("FlexnetUtil.dll", CharSet = CharSet.Ansi)]
        public static extern string[] FLEXnetAllFeatures();

        [DllImport("FlexnetUtil.dll", CharSet = CharSet.Ansi)]
        public static extern int GetNumFeatures();

        [DllImport("FlexnetUtil.dll", CharSet = CharSet.Ansi)]
        public static extern string FLEXnetGetFeature(int idx);

        [DllImport("FlexnetUtil.dll", CharSet = CharSet.Ansi)]
        public static extern string FLEXnetHostId();
 
        [DllImport("FlexnetUtil.dll", CharSet = CharSet.Ansi)]
        public static extern void FlexnetDeInit();

        /// <summary>
        /// Declared with CharSet.Auto, unlike the others, so its strings are marshalled as Unicode
        /// on Windows; it returns nothing, so no status reaches the caller.
        /// </summary>
        [DllImport("FlexnetUtil.dll", CharSet = CharSet.Auto)]
        public static extern void FlexnetSiteActivation(string actCode, string expiry);
    }
}
