/*
 * Carries a value that failed validation together with the value it replaced.
 */
using System;
namespace Norrato.TOFDS
{
    /// <summary>
    /// Event handler class for validation
    /// </summary>
    [Serializable]
    public class ValidationFailedEventArgs : EventArgs
    {
        public string Value;
        public string OldValue;
        public ValidationFailedEventArgs(string _value, string _oldValue)
        {
            this.Value = _value;
            this.OldValue = _oldValue;
        }

        /// <summary>
        /// With one argument, both fields get the same string, so OldValue equals Value.
        /// </summary>
        public ValidationFailedEventArgs(string _value)
        {
            this.Value = _value;
            this.OldValue = _value;
        }
    }
}
