/*
 * Event data holding a list of validation strings for a sequence id, together with a cancelled
 * flag.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Norrato.TOFDS.Sequencing
{
    [Serializable()]
    public class ValidationCompleteEventArgs : System.EventArgs
    {
        public List<String> Validations;
        public Guid SequenceId;
        public bool Cancelled;

        public ValidationCompleteEventArgs(List<String> _values, Guid _sequenceId, Boolean _cancelled)
        {
            // The caller's list is kept by reference, not copied.
            this.Validations = _values;
            this.SequenceId = _sequenceId;
            this.Cancelled = _cancelled;
        }
    }
}
