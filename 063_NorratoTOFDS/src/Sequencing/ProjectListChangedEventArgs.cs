/*
 * Event data carrying a project name and the RemoteXmit flag, both stored exactly as the
 * constructor receives them.
 */
using System;

namespace Norrato.TOFDS.Sequencing
{
    [Serializable()]
    public class ProjectListChangedEventArgs : System.EventArgs
    {
        public string ProjectName;
        public bool RemoteXmit;

        public ProjectListChangedEventArgs(string name, bool xmit)
        {
            ProjectName = name;
            RemoteXmit = xmit;
        }
    }
}
