/*
 * Plain record of one result's name, path, project, identifier and time, with a delete flag that
 * defaults to false.
 */
using System;

namespace Norrato.TOFDS.Sequencing
{
    public class ResultsData
    {
        public string sResultName;
        public string sResultPath;
        public string sResultProjectName;
        public ValueType sResultGuid;
        public ValueType dtResultDateTime;
        public bool bDeleteData = false;
    }
}
