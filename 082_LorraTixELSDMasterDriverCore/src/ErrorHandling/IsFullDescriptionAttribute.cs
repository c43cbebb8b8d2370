/*
 * Marker attribute: GetErrorMessage logs a marked ErrorCode member's description as the complete
 * message.
 */
using System;

namespace LorraTix.ELSD.Master.DriverCore.ErrorHandling
{
    public class IsFullDescriptionAttribute : Attribute
    {
    }
}
