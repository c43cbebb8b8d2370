using System;

namespace ModuleCommunication
{
    /// <summary>
    /// Element types for data package elements
    /// </summary>
    public enum ElementType
    {
        /// <summary>
        /// Unknown is pinned to 0 so a default-initialized element never reads as a real type.
        /// Every member has an explicit number, so reordering keeps the values.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// 8 bit unsigned integer
        /// </summary>
        Byte = 1,

        /// <summary>
        /// 16 bit unsigned integer
        /// </summary>
        UInt16 = 2,

        /// <summary>
        /// 32 bit unsigned integer
        /// </summary>
        UInt32 = 3,

        /// <summary>
        /// 64 bit unsigned integer
        /// </summary>
        UInt64 = 4,

        /// <summary>
        /// 16 bit signed integer
        /// </summary>
        Int16 = 5,

        /// <summary>
        /// 32 bit signed integer
        /// </summary>
        Int32 = 6,

        /// <summary>
        /// 64 bit signed integer
        /// </summary>
        Int64 = 7,

    }

}
