using System;

namespace Mivotor.Torrerix.UserManager.UserInterface
{
    /// <summary>
    /// How a program asks for a logon.
    /// </summary>
    [Flags]
    public enum LogonOptions
    {
        None = 0,

        /// <summary>Show the dialog and log on even when a user is logged on already.</summary>
        DoLogon = 1,

        /// <summary>The logon at a program's start.</summary>
        StartupLogon = 2,

        /// <summary>A program of its own, not started from the console.</summary>
        Standalone = 4,

        /// <summary>The console's logon, which the programs started from it share.</summary>
        SingleSignOn = 8
    }
}
