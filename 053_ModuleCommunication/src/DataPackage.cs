/*
 * Holds the targets one module sent within one frame, together with the frame's metadata, and
 * converts them to and from tab-separated text. The first constructor wraps data already in
 * memory. The second rebuilds a package from a header line and one content line, using DataSet's
 * registry to create the matching DataSet subclass. SerializeHeader and Serialize write the same
 * fixed metadata columns (CreationTime, Token, FrameTime, DeltaT) that the parsing constructor
 * recognises, followed by one column per content key or value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace ModuleCommunication
{
    /// <summary>
    /// a package of targets send from a module within one frame
    /// </summary>
    [Serializable]
    public class DataPackage
    {
        private DateTime m_creationTime;
        private string m_dataToken;
        /// <summary>
        /// Frame timestamp as delivered by the module, in whatever unit the sender uses.
        /// </summary>
        private long m_frameTime;
        /// <summary>
        /// Time difference between sensor and host; the parsing constructor reads it from the
        /// "DeltaT" column.
        /// </summary>
        private long m_timeDifference;
        private List<DataSet> m_dataSets;
        /// <summary>
        /// Only the first constructor assigns this, setting it to zero; the parsing constructor
        /// leaves the default, which is also a zero span.
        /// </summary>
        TimeSpan m_timeOffset;

        #region Properties

        /// <summary>
        /// getter/setter for the package creation time
        /// </summary>
        public DateTime CreationTime
        {
            get { return m_creationTime; }
            set { m_creationTime = value; }
        }

        /// <summary>
        /// getter/setter for the source data token
        /// </summary>
        public string DataToken
        {
            get { return m_dataToken; }
            set { m_dataToken = value; }
        }

        /// <summary>
        /// getter/setter for the frame time
        /// </summary>
        public long FrameTime
        {
            get { return m_frameTime; }
            set { m_frameTime = value; }
        }

        /// <summary>
        /// getter/setter for the time_difference between sensor and host comp
        /// </summary>
        public long TimeDifference
        {
            get { return m_timeDifference; }
            set { m_timeDifference = value; }
        }

        /// <summary>
        /// getter/setter for the transferred Datasets
        /// </summary>
        public List<DataSet> DataSets
        {
            get { return m_dataSets; }
            set { m_dataSets = value; }
        }

        /// <summary>
        /// Holds the TimeOffset for this DataPackage
        /// </summary>
        public TimeSpan TimeOffset
        {
            get { return m_timeOffset; }
            set { m_timeOffset = value; }
        }
#endregion
        /// <summary>
        /// ctor
        /// </summary>
        public DataPackage(string dataToken, long frameTime, long timeDifference, List<DataSet> datasets)
        {
            // Stamped in UTC at construction time; the parsing constructor instead takes the value
            // from the "CreationTime" column.
            m_creationTime = DateTime.UtcNow;
            m_dataToken = dataToken;
            m_frameTime = frameTime;
            m_timeDifference = timeDifference;
            m_dataSets = datasets;
            m_timeOffset = new TimeSpan(0, 0, 0);
        }

        /// <summary>
        /// Parses one header line and one content line, both tab-separated and matched column by
        /// column. At most one DataSet is created, and only if the Token column names a registered
        /// type. Example: header "CreationTime\tToken\tFrameTime\tDeltaT\tX" with content
        /// "...\tT\t100\t5\t42" gives FrameTime 100, DeltaT 5, and X = 42 stored as a long,
        /// provided "T" is registered.
        /// </summary>
        public DataPackage(string header, string content)
        {
            DataSet dataSet = null;
            m_dataSets = new List<DataSet>();

            
            // Both lines are split on tabs only, so a value that contains a tab shifts every later
            // column.
            string[] headerArray = header.Split(new char[] { '\t'});
            string[] contentArray = content.Split(new char[]{'\t'});

            for (int i = 0; i < contentArray.Length;i++ )
            {
                // Content columns with no matching header name are ignored.
                if(i < headerArray.Length)
                {
                    switch (headerArray[i])
                    {
                        case "CreationTime":

                            try
                            {
                                // If the text cannot be parsed, the exception is swallowed and
                                // m_creationTime keeps its default value, DateTime.MinValue.
                                m_creationTime = DateTime.Parse(contentArray[i], CultureInfo.InvariantCulture);
                            }
                            catch(Exception)
                            {
                            }

                            break;
                        case "Token":
                            m_dataToken = contentArray[i];
                            // Columns before Token cannot reach a DataSet, because dataSet is
                            // still null while they are read; an unknown token leaves it null for
                            // the whole line.
                            Type dataSetType = DataSet.GetDataSetType(m_dataToken);
                            if (dataSetType != null)
                            {
                                dataSet = Activator.CreateInstance(dataSetType) as DataSet;
                            }
                            break;
                        case "FrameTime":
                            // On failure TryParse writes 0 into the field, so an unreadable
                            // FrameTime becomes 0 rather than staying untouched.
                            long.TryParse(contentArray[i], out m_frameTime);
                            break;
                        case "DeltaT":
                            long.TryParse(contentArray[i], out m_timeDifference);
                            break;
                        // Any other header name is treated as a content key of the DataSet.
                        default:

                            // parse the content generic
                            
                            if(dataSet != null)
                            {
                                long result;
                                // Only whole numbers that fit in a long are stored; other cells
                                // are skipped silently, so the key is absent from the DataSet.
                                if(long.TryParse(contentArray[i],out result))
                                {
                                    dataSet.SetObjectByMeaning(headerArray[i], result);
                                }
                            }
                            
                            break;
                    }
                }
            }

            // If no registered token was found, m_dataSets stays an empty list rather than null.
            if(dataSet != null)
            {
                m_dataSets.Add(dataSet);
            }
        }
        /// <summary>
        /// Serializes the header.
        /// </summary>
        /// <returns></returns>
        public string SerializeHeader()
        {
            var header = string.Empty;
            // The format string has no placeholders, so meta is just the four fixed column names;
            // the arguments after it are not used.
            var meta = string.Format(CultureInfo.InvariantCulture, "CreationTime\tToken\tFrameTime\tDeltaT", m_creationTime, m_dataToken, m_frameTime, m_timeDifference);
            // Takes the keys of the first DataSet whose content is not empty, and assumes every
            // DataSet in the package has the same keys in the same order.
            foreach (var dataset in m_dataSets)
            {
                Dictionary<string, object> dictionary = dataset.GetContent();
                string entries = string.Empty;
                foreach (var entry in dictionary)
                {
                    entries += string.Format(CultureInfo.InvariantCulture, "\t{0}", entry.Key);
                }
                // If no DataSet has any content, the result is the empty string, not even the four
                // fixed names.
                if (entries.Length > 0)
                {
                    header = meta + entries;
                    break;
                }
            }
            
            return header;
        }

        /// <summary>
        /// serializes this into a debug string
        /// </summary>
        /// <returns></returns>
        public List<string> Serialize()
        {
            List<string> r = new List<string>();
            // The invariant culture writes CreationTime as "MM/dd/yyyy HH:mm:ss", which the
            // parsing constructor's invariant DateTime.Parse reads back, accurate to whole
            // seconds.
            var meta = string.Format(CultureInfo.InvariantCulture, "{0}\t{1}\t{2}\t{3}", 
                    m_creationTime, m_dataToken, m_frameTime, m_timeDifference);
            // Writes one line per DataSet, each repeating the package metadata; an empty
            // m_dataSets gives an empty list.
            foreach (var dataset in m_dataSets)
            {
                Dictionary<string, object> dictionary = dataset.GetContent();
                string entries = string.Empty;
                foreach (KeyValuePair<string, object> entry in dictionary)
                {
                    // Values follow the dictionary's enumeration order, which must match the key
                    // order SerializeHeader produced for the columns to line up.
                    entries += string.Format(CultureInfo.InvariantCulture, "\t{0}", entry.Value);
                }
                
                r.Add(meta + entries);
            }

            return r;
        }
    }
}
