/*
 * Reads a report's header text into fields. The node's text is split into lines, and each line is
 * matched against fixed labels. The value after a matching label fills one field, and the content
 * file path is stored last.
 */
using System;
using System.Xml;
using System.IO;

namespace Norrato.TOFDS.Sequencing
{
    [Serializable()]
    public class ReportFileDescription
    {
        public string Name;
        public string File;
        public DateTime CreateDate;
        public string CreatedFrom;
        public int Version;
        public bool Hidden;
        public bool MultiSample;
        public bool SingleSample;
        public string BatchPreFilter;
        public bool PreSearchLibOnly;
        public string CSVTableName;

        /// <summary>
        /// Read a report description in.
        /// </summary>
        /// <param name="sFile">Content file for this description.</param>
        /// <param name="repDescNode">Header information node.</param>
        public ReportFileDescription(string sFile, XmlNode repDescNode)
        {
            // These defaults hold for any label that is absent: version 1, single sample true,
            // creation time now, and empty strings for the rest.
            this.Name = string.Empty;
            this.File = string.Empty;
            this.CreateDate = DateTime.Now;
            this.CreatedFrom = string.Empty;
            this.Version = 1;
            this.Hidden = false;
            this.MultiSample = false;
            this.SingleSample = true; //Default to the old behaviour.
            this.BatchPreFilter = string.Empty;
            this.CSVTableName = string.Empty;

            // Only CRLF line ends split the text, so text with bare LF line ends stays one entry;
            // blank entries are dropped.
            string[] descroot = repDescNode.InnerText.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            
            int i;

            for (i = 0; i < descroot.Length; i++)
            {
                string s = descroot[i]; // Check for parameters

                // Labels are matched on the trimmed line, ignoring case, and only the first
                // matching label in this chain applies. A label repeated on a later line
                // overwrites the earlier value.
                if (s.Trim().StartsWith("Name:", StringComparison.InvariantCultureIgnoreCase))
                {
                    this.Name = s.Trim().Substring(5).Trim();
                }
                else if (s.Trim().StartsWith("Date Created:", StringComparison.InvariantCultureIgnoreCase))
                {
                    // If parsing fails, TryParse writes DateTime.MinValue, which replaces the
                    // default of now.
                    DateTime.TryParse(s.Trim().Substring(13).Trim(), out CreateDate);
                }
                else if (s.Trim().StartsWith("Created From:", StringComparison.InvariantCultureIgnoreCase))
                {
                    this.CreatedFrom = s.Trim().Substring(13).Trim();
                }
                else if (s.Trim().StartsWith("Version:", StringComparison.InvariantCultureIgnoreCase))
                {
                    // For "  Version: 3 ", the trimmed line loses its 8-character label and gives
                    // 3; an unparsable value sets Version to 0.
                    int.TryParse(s.Trim().Substring(8).Trim(), out this.Version);
                }
                else if (s.Trim().StartsWith("Hidden:", StringComparison.InvariantCultureIgnoreCase))
                {
                    // Only "true", in any case, sets the flag; every other value, including "yes",
                    // clears it.
                    this.Hidden = s.Trim().Substring(7).Trim().ToLower() == "true" ? true : false;
                }
                else if (s.Trim().StartsWith("Multi sample:", StringComparison.InvariantCultureIgnoreCase))
                {
                    this.MultiSample = s.Trim().Substring(13).Trim().ToLower() == "true" ? true : false;
                }
                else if (s.Trim().StartsWith("Single sample:", StringComparison.InvariantCultureIgnoreCase))
                {
                    this.SingleSample = s.Trim().Substring(14).Trim().ToLower() == "true" ? true : false;
                }
                else if (s.Trim().StartsWith("Batch prefilter:", StringComparison.InvariantCultureIgnoreCase))
                {
                    this.BatchPreFilter = s.Trim().Substring(16).Trim();
                }
                else if (s.Trim().StartsWith("Library pre-search only:", StringComparison.InvariantCultureIgnoreCase))
                {
                    // PreSearchLibOnly has no explicit default, so it stays false unless this line
                    // says true.
                    this.PreSearchLibOnly = s.Trim().Substring(24).Trim().ToLower() == "true" ? true : false;
                }
                else if (s.Trim().StartsWith("CSV Table:", StringComparison.InvariantCultureIgnoreCase))
                {
                    this.CSVTableName = s.Trim().Substring(10).Trim();
                }
            }

            this.File = sFile;
        }

    }
}
