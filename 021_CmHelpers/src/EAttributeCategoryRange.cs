/*
 * Splits the category numbers 0x0000 to 0x7FFF into back-to-back areas, each an inclusive
 * first/last pair, where every area starts one past the previous last, so no number is skipped or
 * shared.
 */
namespace CmHelpers
{
    internal enum EAttributeCategoryRange
    {
        cat_coreFirst = 0x0000,
        cat_coreLast = 0x00ff,

        cat_generalFirst = 0x0100,
        cat_generalLast = 0x01ff,

        cat_helpFirst = 0x0200,
        cat_helpLast = 0x02ff,

        cat_hplcFirst = 0x0300,
        cat_hplcLast = 0x03ff,

        cat_gcFirst = 0x0400,
        cat_gcLast = 0x04ff,

        cat_icFirst = 0x0500,
        cat_icLast = 0x05ff,

        cat_msFirst = 0x0600,
        /// <summary>
        /// Half the usual width, so the free area starts at 0x0680.
        /// </summary>
        cat_msLast = 0x067f,

        // used for free defined properties
        cat_freeFirst = 0x0680,
        cat_freeLast = 0x6fff,

        cat_zallemexFirst = 0x7000,
        cat_zallemexLast = 0x70ff,

        cat_mivotorFirst = 0x7100,
        cat_mivotorLast = 0x71ff,

        // vendor free range
        cat_vendorFreeFirst = 0x7200,
        cat_vendorFreeLast = 0x7FFF
    }
}
