/*
 * Lists the numeric codes for a cell's format category.
 */
using System.Runtime.InteropServices;

namespace SELDEVEX 
{
    [Guid("B96F4D37-7A8E-4B55-AE22-1DAD515991D3")]
    public enum F1FormatTypeConstants
    {
        /// <summary>
        /// The value -1 marks no type, just below General at 0. The other members run from 0 to 8
        /// without gaps.
        /// </summary>
        F1NoType = -1,
        F1GeneralType = 0,
        F1NumberType = 1,
        F1CurrencyType = 2,
        F1DateType = 3,
        F1DateTimeType = 4,
        F1PercentType = 5,
        F1FractionType = 6,
        F1ScientificType = 7,
        F1StringType = 8
    }
}
