/*
 * Records each item the command runs on as the logged-on user's name, a space and the item URI,
 * both in a shared static list and on the console. The command always reports itself enabled and
 * supplies no image.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Brimerel.Torrerix.Sdk.Addins;
using Mivotor.Torrerix.Common.UserManagement.Logon;

namespace Shell.ToolsAddin
{
    /// <summary>A Tools command of an add-in: it notes (and prints) each item it runs on with the user logged on.</summary>
    public class CountItems : IConsoleToolsCommand
    {
        /// <summary>
        /// Static, so every instance and every run append to the same list; nothing here clears it,
        /// and entries from earlier runs stay visible to whoever reads it.
        /// </summary>
        public static readonly List<string> Items = new List<string>();

        public string Name
        {
            get { return "Count Items"; }
        }

        public string Description
        {
            get { return "Counts the selected items."; }
        }

        public Image Image
        {
            get { return null; }
        }

        public ICommandContext CommandContext { get; set; }

        public bool IsEnabled(out string reason)
        {
            reason = null;
            return true;
        }

        public void Execute(IEnumerable<Uri> items)
        {
            foreach (Uri item in items)
            {
                Items.Add(LogonData.LoggedOnUserName + " " + item);
                Console.WriteLine("Count Items: " + LogonData.LoggedOnUserName + " " + item);
            }
        }
    }
}
