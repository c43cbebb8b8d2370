/*
 * Flags for selection handle sides; All ORs the four into 15, and Top|Left gives 3.
 */
using System;

namespace Norrato.TOFDS.GlobalObject
{
    /// <summary>
    /// Selection Handle side
    /// </summary>
    [FlagsAttribute]
    public enum SelectionSides
    {
        None = 0,
        Top = 1,
        Left = 2,
        Right = 4,
        Bottom = 8,
        All = Top | Left | Right | Bottom,
    }
}
