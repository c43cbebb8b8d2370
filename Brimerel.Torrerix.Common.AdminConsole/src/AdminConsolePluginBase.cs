/*
 * Gives every IAdminConsolePlugin member a default, so a derived plug-in only has to supply
 * EditControl. The defaults describe a leaf that never reports changes: no sub-plug-ins, nothing
 * to save, no help topic and no key handling. Refresh and error handling decline by returning
 * false.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Mivotor.Torrerix.Help;

namespace Brimerel.Torrerix.Common.AdminConsole
{
    /// <summary>
    /// A plug-in without sub-plug-ins, changes or help topic: a derived class gives its editor and changes
    /// what else it needs.
    /// </summary>
    public abstract class AdminConsolePluginBase : IAdminConsolePlugin
    {
        public virtual string Name { get; set; }

        public virtual Image Image { get; set; }

        public virtual int SortOrderIndex { get; set; }

        /// <summary>
        /// Unlike the other descriptive properties, Parent is not virtual, so a derived class
        /// cannot change how it is stored.
        /// </summary>
        public IAdminConsolePlugin Parent { get; set; }

        public virtual bool MayHaveSubPlugins
        {
            get { return false; }
        }

        public virtual IEnumerable<IAdminConsolePlugin> SubPlugins
        {
            // This returns null rather than an empty sequence, so code that enumerates SubPlugins
            // without checking MayHaveSubPlugins must handle null.
            get { return null; }
        }

        public abstract Control EditControl { get; }

        public virtual bool Modified
        {
            get { return false; }
        }

        public virtual HelpTopicId HelpTopic
        {
            get { return HelpTopicId.None; }
        }

        public virtual void OnActivate()
        {
        }

        public virtual bool OnDeactivate()
        {
            return true;
        }

        public virtual SaveModificationsResult AskAndSaveModifications()
        {
            // Saves nothing. A class that overrides Modified to report changes must override this
            // too, or those changes are always reported as not saved.
            return SaveModificationsResult.NotSaved;
        }

        public virtual bool Refresh()
        {
            return false;
        }

        public virtual bool HandleError(Exception exception)
        {
            return false;
        }

        public virtual void OnKeyDown(KeyEventArgs e)
        {
        }

        public virtual void OnKeyUp(KeyEventArgs e)
        {
        }

        public virtual void OnKeyPress(KeyPressEventArgs e)
        {
        }
    }
}
