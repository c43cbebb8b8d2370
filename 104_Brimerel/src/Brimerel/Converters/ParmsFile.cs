namespace Brimerel.Converters
{
    using System;
    using System.Xml.Linq;

    /// <summary>
    /// The parameters (UI) file of a silent conversion: an XML file whose root element holds Database, Project,
    /// UserName, Password, CreateDbExport and FailOnExportError, e.g.
    /// &lt;Parameters&gt;&lt;Database&gt;DB&lt;/Database&gt;&lt;Project&gt;P&lt;/Project&gt;...&lt;/Parameters&gt;.
    /// The two flags are "True" or "False"; when absent they stay True, the converter's defaults.
    /// </summary>
    internal class ParmsFile
    {
        public string Database { get; private set; } = string.Empty;

        public string Project { get; private set; } = string.Empty;

        public string UserName { get; private set; } = string.Empty;

        public string Password { get; private set; } = string.Empty;

        public bool CreateDbExport { get; private set; } = true;

        public bool FailOnExportError { get; private set; } = true;

        /// <summary>
        /// ParseFile - Read the parameters file.
        /// </summary>
        /// <param name="parmsFilePath">Full path to parameters file.</param>
        public void ParseFile(string parmsFilePath)
        {
            XElement root = XDocument.Load(parmsFilePath).Root;

            Database = (string)root.Element("Database") ?? string.Empty;
            Project = (string)root.Element("Project") ?? string.Empty;
            UserName = (string)root.Element("UserName") ?? string.Empty;
            Password = (string)root.Element("Password") ?? string.Empty;
            CreateDbExport = ReadFlag(root, "CreateDbExport");
            FailOnExportError = ReadFlag(root, "FailOnExportError");
        }

        private static bool ReadFlag(XElement root, string name)
        {
            XElement flag = root.Element(name);
            return flag == null || !flag.Value.Trim().Equals("false", StringComparison.OrdinalIgnoreCase);
        }
    }
}
