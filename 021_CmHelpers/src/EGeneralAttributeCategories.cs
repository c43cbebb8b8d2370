/*
 * Lays out sub-areas of the general category area, each 0x10 wide from 0x0100. The first named
 * category of each sub-area shares its First value, and the members after it that have no value
 * count up by one.
 */
namespace CmHelpers
{
    internal enum EGeneralAttributeCategories
    {
        cat_samplerFirst = EAttributeCategoryRange.cat_generalFirst + 0x00,
        cat_samplerTrayType = EAttributeCategoryRange.cat_generalFirst + 0x00,
        /// <summary>
        /// Gets no explicit value, so it counts on from the member before it: 0x0101 here, then
        /// 0x0102 for the tray definition.
        /// </summary>
        cat_samplerTraySubType,
        cat_samplerTrayDefinition,
        cat_samplerLast = EAttributeCategoryRange.cat_generalFirst + 0x0f,

        cat_chlFirst = EAttributeCategoryRange.cat_generalFirst + 0x10,
        cat_genType = EAttributeCategoryRange.cat_generalFirst + 0x10,
        cat_chlLast = EAttributeCategoryRange.cat_generalFirst + 0x1f,

        cat_xmlFirst = EAttributeCategoryRange.cat_generalFirst + 0x20,
        cat_xmlRepresentation = EAttributeCategoryRange.cat_generalFirst + 0x20,
        cat_xmlImmediateNotReady, // be C++-compatible or we will be in serious trouble!
        cat_xmlDoubleMinMax,
        cat_xmlLongMinMax,
        cat_xmlLast = EAttributeCategoryRange.cat_generalFirst + 0x2f,

        cat_predPerfFirst = EAttributeCategoryRange.cat_generalFirst + 0x30,
        cat_predPerfCounterType = EAttributeCategoryRange.cat_generalFirst + 0x30,
        cat_predPerfDateFormat,
        cat_predPerfIntervalFormat,
        cat_predPerfLast = EAttributeCategoryRange.cat_generalFirst + 0x3f,

        cat_diagnFirst = EAttributeCategoryRange.cat_generalFirst + 0x40,
        cat_diagnSymbolType = EAttributeCategoryRange.cat_generalFirst + 0x40,
        cat_diagnLocalizedTestName,
        cat_diagnParentCommandNameOfProperty,
        /// <summary>
        /// Traced: the symbol type is 0x0140, then 0x0141 and 0x0142, and 0x0143 here, within the
        /// 0x014f last.
        /// </summary>
        cat_diagnCanBeScheduled,
        cat_diagnLast = EAttributeCategoryRange.cat_generalFirst + 0x4f,

        cat_deviceFirst = EAttributeCategoryRange.cat_generalFirst + 0x50,
        cat_deviceScanType = EAttributeCategoryRange.cat_generalFirst + 0x50,
        /// <summary>
        /// The last sub-area ends at 0x015f, so 0x0160 to 0x01ff of the general area is not
        /// assigned here.
        /// </summary>
        cat_deviceLast = EAttributeCategoryRange.cat_generalFirst + 0x5f
    }
}
