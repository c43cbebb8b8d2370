/*
 * Defines an exception that carries only a message, passed unchanged to Exception.
 */
using System;

namespace LorraTix.ELSD.Master.DriverCore.Communication
{
    public class ConnectionTimeoutException : Exception
    {
        public ConnectionTimeoutException(string message) : base(message)
        {
        }
    }
}
