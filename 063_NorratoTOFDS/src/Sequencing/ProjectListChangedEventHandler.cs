/*
 * Handler signature for project list change notifications, taking sender and arguments.
 */
using System;

namespace Norrato.TOFDS.Sequencing
{
    public delegate void ProjectListChangedEventHandler(Object sender, ProjectListChangedEventArgs e);
}
