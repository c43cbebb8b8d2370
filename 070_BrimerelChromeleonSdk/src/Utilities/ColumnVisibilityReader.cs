/*
 * Reads column visibility and order from an XML layout string fetched through a callback, and
 * applies it to field lists and field definitions. Both public getters call Refresh, which fetches
 * the XML again and reparses only when the string differs from the last one, rebuilding both
 * cached lists together. Elements chosen by the configured XPath whose header starts with an
 * asterisk become custom columns. A header named Calibration Levels adds one entry per nested
 * ColumnInfo. ApplySortOrder and ApplyHidden then use these lists.
 */
using Mivotor.Torrerix.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Brimerel.Torrerix.Sdk.Interfaces.Types;
using Brimerel.Torrerix.Sdk.Types;

namespace Brimerel.Torrerix.Sdk.Utilities
{
    /// <summary>
    /// As a struct, a lookup that finds no match yields a default value with a null Name and Hidden
    /// false.
    /// </summary>
    struct ColumnVisibility
    {
        public string Name { get; set; }
        public bool Hidden { get; set; }
    }

    class ColumnVisibilityReader
    {
        /// <summary>
        /// When this callback is null, Refresh never parses and both lists stay empty.
        /// </summary>
        private readonly Func<string> m_GetColumnVisibilityXml;
        private readonly string m_Xpath;

        private readonly List<ColumnVisibility> m_CustomColumns = new List<ColumnVisibility>();
        private readonly List<ColumnVisibility> m_CalibrationLevelColumns = new List<ColumnVisibility>();
        /// <summary>
        /// Starts as null, so a callback that returns null or the same string as before causes no
        /// parse.
        /// </summary>
        private string m_ColumnVisibilityXml;

        private const string HeaderText = "HeaderText";
        private const string Visible = "Visible";
        private const string Value = "value";
        private const string Y = "Y";
        private const string CalibrationLevels = "Calibration Levels";
        private const string Description = "Description";

        public ColumnVisibilityReader(Func<string> getColumnVisibilityXml, string xpath)
        {
            m_GetColumnVisibilityXml = getColumnVisibilityXml;
            m_Xpath = xpath;
        }

        public List<ColumnVisibility> GetCustomColumns()
        {
            Refresh();
            return m_CustomColumns;
        }

        public List<ColumnVisibility> GetCalibrationLevelColumns()
        {
            Refresh();
            return m_CalibrationLevelColumns;
        }

        private void Refresh()
        {
            if (m_GetColumnVisibilityXml != null)
            {
                string newColumnVisibilityXml = m_GetColumnVisibilityXml();
                // The getters return the same list instances each time, so a list held by a caller
                // is cleared and refilled by a later refresh.
                if (newColumnVisibilityXml != m_ColumnVisibilityXml)
                {
                    m_ColumnVisibilityXml = newColumnVisibilityXml;
                    ParseXml();
                }
            }
        }

        private void ParseXml()
        {
            // Clearing first means a null or empty string leaves both lists empty rather than
            // keeping old entries.
            m_CustomColumns.Clear();
            m_CalibrationLevelColumns.Clear();

            if (!string.IsNullOrEmpty(m_ColumnVisibilityXml))
            {
                var domDoc = new XmlDocument();
                // A null resolver stops LoadXml from fetching external resources such as DTDs.
                domDoc.XmlResolver = null;
                domDoc.LoadXml(m_ColumnVisibilityXml);
                var dvLayoutElems = domDoc.SelectNodes(m_Xpath);
                if (dvLayoutElems != null)
                {
                    foreach (var dvLayoutElem in dvLayoutElems.OfType<XmlElement>())
                    {
                        var h = dvLayoutElem.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.Name == HeaderText);
                        var v = dvLayoutElem.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.Name == Visible);

                        if (h != null && v != null)
                        {
                            var label = h.Attributes.OfType<XmlAttribute>().FirstOrDefault(x => x.Name == Value);
                            var valSet = v.Attributes.OfType<XmlAttribute>().FirstOrDefault(x => x.Name == Value);

                            if (label != null && valSet != null)
                            {
                                // A header "*Weight" with Visible value "Y" gives Name "Weight",
                                // Hidden false. Any other value, even "y", hides it. TrimStart
                                // removes every leading asterisk.
                                if (label.Value.StartsWith("*"))
                                {
                                    m_CustomColumns.Add(new ColumnVisibility { Name = label.Value.TrimStart('*'), Hidden = valSet.Value != Y });
                                }

                                // This label has no asterisk, so one element lands in at most one
                                // of the two lists.
                                if (label.Value == CalibrationLevels)
                                {
                                    // GetElementsByTagName searches all descendants, not only
                                    // direct children.
                                    foreach (var calibrationLevel in dvLayoutElem.GetElementsByTagName("ColumnInfo").OfType<XmlElement>())
                                    {
                                        var description = calibrationLevel.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.Name == Description);
                                        var visible = calibrationLevel.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.Name == Visible);

                                        if (description != null && visible != null)
                                        {
                                            var name = description.Attributes.OfType<XmlAttribute>().FirstOrDefault(x => x.Name == Value);
                                            var valVisible = visible.Attributes.OfType<XmlAttribute>().FirstOrDefault(x => x.Name == Value);

                                            // A level is hidden if its own Visible is not "Y" or
                                            // its parent group's is not. With the group at "Y" and
                                            // the level at "N", it is hidden.
                                            m_CalibrationLevelColumns.Add(new ColumnVisibility { Name = name.Value, Hidden = valVisible.Value != Y || valSet.Value != Y });
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fields named in the custom columns sort by their index there, and the rest by their
        /// index in the input list. OrderBy is stable, so equal keys keep input order. With columns
        /// [B, A] and list [A, C, B], the keys are A=1, C=1, B=0, giving B, A, C.
        /// </summary>
        public List<IField> ApplySortOrder(List<IField> list)
        {
            var columns = GetCustomColumns();
            if (columns != null)
            {
                var sourceList = list.Select(x => x.ShortName).ToList();
                var indexList = columns.Select(x => x.Name).ToList();
                return list.OrderBy(x =>
                {
                    var nr = indexList.IndexOf(x.ShortName);
                    if (nr == -1)
                    {
                        nr = sourceList.IndexOf(x.ShortName);
                    }
                    return nr;
                }).ToList();
            }

            return list;
        }

        public void ApplyHidden(IFieldDefinition field)
        {
            // Concentration levels are matched against the calibration list and all other fields
            // against the custom list, by Name. With no match, the default struct sets Hidden to
            // false.
            var data = ((field as ConcentrationLevelDefinition) != null) ? GetCalibrationLevelColumns() : GetCustomColumns();
            var column = data.FirstOrDefault(x => x.Name == field.Name);
            // Field types not listed here keep their Hidden value.
            switch (field)
            {
                case NumericFieldDefinition numberField:
                    numberField.Hidden = column.Hidden;
                    break;
                case DateTimeFieldDefinition dateField:
                    dateField.Hidden = column.Hidden;
                    break;
                case StringFieldDefinition stringField:
                    stringField.Hidden = column.Hidden;
                    break;
                case ConcentrationLevelDefinition concentrationLevelField:
                    concentrationLevelField.Hidden = column.Hidden;
                    break;
            }
        }
    }
}
