/*
 * Event data pairing a project name with result data of any type, held as an untyped object
 * reference.
 */
using System;

namespace Norrato.TOFDS.Sequencing
{
    [Serializable()]
    public class ResultListChangedEventArgs : System.EventArgs
    {
        public string projectName;
        public object resultData;

        public ResultListChangedEventArgs(string _name, Object _resultsData)
        {
            this.projectName = _name;
            this.resultData = _resultsData;
        }
    }
}
