using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace Norrato.TOFDS
{
    /// <summary>
    /// This class is used to store the parameters the archive process will require
    /// to copy the file as desired.
    /// </summary>
    public class ArchiveParameters
    {
        #region File level member variables

        /// <summary>
        /// Should the given list by deleted from the LIF file.
        /// </summary>
        public bool bCut;
        /// <summary>
        /// The filename to create.
        /// </summary>
        public string Filename;
        /// <summary>
        /// The mapping of record-number to record type.
        /// </summary>
        public List<object[]> ListRecords;

        #endregion

        /// <summary>
        /// Default constructor for the archive parameters
        /// </summary>
        public ArchiveParameters()
        {

        }

        /// <summary>
        /// Copy constructor for the archive parameters
        /// </summary>
        /// <param name="copy">Archive version to copy</param>
        public ArchiveParameters(ArchiveParameters copy)
        {
            this.Filename = copy.Filename;
            this.bCut = copy.bCut;
            // The record list is shared, not copied; events are not copied either, so a copy has
            // no subscribers.
            this.ListRecords = copy.ListRecords;
        }

        #region Events

        /// <summary>
        /// Event handler to register to in order to provide on the fly progress update to the primary UI.
        /// </summary>
        public event ArchiveEventHandler OnProgressReport;

        /// <summary>
        /// Event handler to register to in order to perform instructions once the file has completed archiving.
        /// </summary>
        public event EventHandler OnComplete;

        /// <summary>
        /// Function to release the event object, complete, if it's currently registered.
        /// </summary>
        public void FireOnComplete()
        {
            // Copying the delegate first keeps an unsubscribe on another thread from causing a
            // null call.
            EventHandler temp;
            EventArgs e = new EventArgs();
            temp = this.OnComplete;
            if (temp != null) temp(this, e);
        }

        /// <summary>
        /// Function to release the event object, process report, if it's currently registered.
        /// Any custom progress model, will need to call this function in order to monitor the current process.
        /// </summary>
        /// <param name="e"></param>
        public void FireOnProgressReport(ArchiveEventArgs e)
        {
            // If nothing is subscribed the report is dropped, so Cancel set by a handler never
            // appears.
            ArchiveEventHandler temp;
            temp = this.OnProgressReport;
            if (temp != null) temp(this, e);
        }

        #endregion
    }
}
