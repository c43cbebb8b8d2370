using System.Data;

namespace Norrato.TOFDS.GlobalObject
{
    /// <summary>
    /// To transfer system material information into the report template.
    /// </summary>
    public class ReportParam
    {
        /// <summary>
        /// the parameter name, it is correspondding to the FormElement name in the template (.frx), and also corresponding
        /// to the form element area name in the PDF template.
        /// </summary>
        private string m_paramName;
        /// <summary>
        // the parameter type, System.string,  System.Date, ... etc
        /// <summary>
        private string m_paramType;

        /// <summary>
        ///  the parameter description
        ///  </summary>
        private string m_description;
        /// <summary>
        /// the parameter table if it is a table
        /// </summary>
        private DataTable m_dataTable;

        /// <summary>
        /// Name of the matching form element in the report template and the PDF template.
        /// </summary>
        public string ParamName
        {
            get { return m_paramName; }
            set { m_paramName = value; }
        }
        public string ParamType
        {
            get { return m_paramType; }
            set { m_paramType = value; }
        }
        public string Description
        {
            get { return m_description; }
            set { m_description = value; }
        }
        /// <summary>
        /// Set only by the table constructor; the name and type are then left null.
        /// </summary>
        public DataTable Table
        {
            get { return m_dataTable; }
            set { m_dataTable = value; }
        }
        /// <summary>
        /// For table parameters; the name and type stay null.
        /// </summary>
        public ReportParam(DataTable table, string description)
        {
            m_dataTable = table;
            m_description = description;
        }

        public ReportParam(string paramName, string paramType, string description)
        {
            m_paramName = paramName;
            m_paramType = paramType;
            m_description = description;
        }

        public ReportParam()
        {
        }
    }
}
