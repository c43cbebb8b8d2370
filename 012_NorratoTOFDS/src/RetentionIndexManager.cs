/*
 * Keeps every saved retention-index pattern (sorted pairs of retention time and retention index)
 * in memory and stores them in patterns.xml under the application data path, behind a single
 * lazily created instance. The constructor loads the whole file; SavePattern backs the file up,
 * rewrites it with the saved pattern placed first and moves that pattern to the front of the
 * in-memory list, so "first" means most recently saved. The column-type overload of
 * GetPatternNameLists reloads when the file's write time is newer than the last load or save. The
 * active library-penalty pattern is resolved lazily from its key, falling back to
 * DefaultPatternKey. RIPattern converts in both directions by interpolating between neighbouring
 * points, linearly or on log10 of the time.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Runtime.InteropServices;
using Norrato.TOFDS.GlobalObject;
using Norrato.TOFDS.TracerUtils;
using System.Linq;

namespace Norrato.TOFDS
{
    /// <summary>
    /// Shared by the whole process through Instance; the pattern list and m_WriteTime are the state
    /// that loading, saving and lookups share.
    /// </summary>
    public class RetentionIndexManager
    {
        // Well use "0" for none since we can't key off an empty guid
        public const string RIPattern_None = "0";
        // Well also add a fake pattern for the most recently used
        public const string RIPattern_MostRecent = "1";

        // internal to our holder
        enum RIPatternType
        {
            /// <summary>
            /// Used only to get localized display names for the two fixed "0" and "1" entries in
            /// GetPatternNameLists.
            /// </summary>
            None = 0,
            MostRecent = 1,
        }

        // These are just comparers for a list of value pairs.. used when finding the right one
        class PatternCompare : IComparer<KeyValuePair<double, double>>
        {
            /// <summary>
            /// Orders pairs by retention time only, so BinarySearch treats any entry with the same
            /// time as a match, whatever its index.
            /// </summary>
            public virtual int Compare(KeyValuePair<double, double> a, KeyValuePair<double, double> b)
            {
                if (a.Key < b.Key) return -1;
                if (a.Key > b.Key) return 1;
                return 0;
            }
        }

        class PatternCompareValue : IComparer<KeyValuePair<double, double>>
        {
            /// <summary>
            /// Orders by retention index only; BinarySearch with it assumes that a list sorted by
            /// time also has rising index values.
            /// </summary>
            public virtual int Compare(KeyValuePair<double, double> a, KeyValuePair<double, double> b)
            {
                if (a.Value < b.Value) return -1;
                if (a.Value > b.Value) return 1;
                return 0;
            }
        }

        /// <summary>
        /// Static so the nested RIPattern can search and sort with the same instances.
        /// </summary>
        static PatternCompare patternCompare = new PatternCompare();
        static PatternCompareValue patternCompareValue = new PatternCompareValue();

        /// <summary>
        /// Order matters: saves insert at index 0 and the file is written in the same order, so
        /// FirstOrDefault gives the latest saved pattern. The list also serves as the lock object
        /// for load and save.
        /// </summary>
        List<RIPattern> m_AllSavedPatterns = new List<RIPattern>();


        /// <summary>
        /// Write time of patterns.xml as of this instance's last load or save; it is compared
        /// against the file's current time to spot changes made by other processes.
        /// </summary>
        DateTime m_WriteTime = DateTime.MinValue;
        /// <summary>
        /// We also have a check to see if this needs updated..
        /// The external applications might have changed it and are still runnning
        /// </summary>
        bool RequiresDataLoad
        {
            get
            {
                // Any newer write time on disk, including one from another running application,
                // makes the next list request reload.
                return File.GetLastWriteTime(Preferences.AppDataPath("patterns.xml")) > m_WriteTime;
            }
        }

        // This is our pattern used when ID'ing peaks.. lib search
        /// <summary>
        /// Indicates if there is an active RIPattern
        /// </summary>
        public bool HasActivePattern
        {
            get
            {
                // Reads the field directly, so this stays false until the LibraryPenaltyPattern
                // getter or setter has filled it. An empty RIPattern from a failed lookup also
                // counts as inactive.
                return (m_LibraryPenaltyPattern != null && m_LibraryPenaltyPattern.Pattern.Count > 0);
            }
        }

        /// <summary>
        ///  The current LibPenalty Pattern
        ///  Could be none, MostRecent, or really a key to a pattern
        /// </summary>
        public string LibraryPenaltyPatternKey
        {
            get
            {
                string key = m_LibraryPenaltyPatternKey;
                // An unset key or "0" is replaced by DefaultPatternKey when one is set, so "None"
                // can be overridden by a default.
                if (string.IsNullOrEmpty(key) || key == RIPattern_None)
                {
                    if (!string.IsNullOrEmpty(this.DefaultPatternKey))
                    {
                        key = this.DefaultPatternKey;
                    }
                }
                return key;
            }
        }

        /// <summary>
        ///  The current LibPenalty Pattern
        ///  Could be none, MostRecent, or really a key to a pattern
        /// </summary>
        public RIPattern LibraryPenaltyPattern
        {
            get
            {
                // Resolved once and cached. GetPattern(string) never returns null, so after one
                // resolution the field stays set until the setter changes it. It remains null only
                // when the key resolves to "0".
                if(m_LibraryPenaltyPattern == null && this.LibraryPenaltyPatternKey != RIPattern_None)
                {
                    m_LibraryPenaltyPattern = this.GetPattern(this.LibraryPenaltyPatternKey);
                }
                return m_LibraryPenaltyPattern;
            }
            set
            {
                // Setting null stores "0", but with a DefaultPatternKey set, the next get resolves
                // the default again. For example: set null, key "0" becomes the default key, and
                // GetPattern loads that pattern.
                m_LibraryPenaltyPattern = value;
                if (m_LibraryPenaltyPattern != null)
                {
                    m_LibraryPenaltyPatternKey = m_LibraryPenaltyPattern.Key.ToString();
                }
                else
                {
                    m_LibraryPenaltyPatternKey = RIPattern_None;
                }
            }
        }
        string m_LibraryPenaltyPatternKey; 
        RIPattern m_LibraryPenaltyPattern;

        /// <summary>
        /// Used only when no explicit key or "0" is stored.
        /// </summary>
        public string DefaultPatternKey { get; set; }

        #region Singleton
        private static readonly object padlock = new object();
        private static RetentionIndexManager instance = null;
        /// <summary>
        /// Loads from disk once, the first time Instance is read.
        /// </summary>
        private RetentionIndexManager()
        {
            LoadAllPatterns();
        }

        public static RetentionIndexManager Instance
        {
            get
            {
                // The lock makes concurrent first accesses create only one instance and one
                // initial load.
                lock (padlock)
                {
                    if (instance == null)
                        instance = new RetentionIndexManager();
                    return instance;
                }
            }
        }

        #endregion

        #region Calc for Active Pattern for LibPenalty

        /// <summary>
        /// Uses the lazily resolved pattern; an empty pattern falls back to 100 index units per
        /// time unit inside CalculateRI.
        /// </summary>
        public double CalculateActiveRI(double _retentionTime)
        {
            return LibraryPenaltyPattern.CalculateRI(_retentionTime);
        }

        public double CalculateActiveRT(double _retentionIndex)
        {
            return LibraryPenaltyPattern.CalculateRTFromRI(_retentionIndex);
        }

        #endregion
    
        #region Pattern Lookups

        /// <summary>
        /// A named, Guid-keyed set of calibration points for one column type. UseLog selects
        /// interpolation on log10 of retention time.
        /// </summary>
        public class RIPattern
        {
            public string Name;
            public Guid Key;
            /// <summary>
            /// Key is retention time and Value is retention index. The list must stay sorted by Key
            /// for BinarySearch; PatternFromXml sorts it and both UpdatePattern overloads insert in
            /// order.
            /// </summary>
            public List<KeyValuePair<double, double>> Pattern = new List<KeyValuePair<double, double>>();
            public bool UseLog;
            public RIColTypes ColType;

            #region Calculator(s)

            /// <summary>
            /// Picks a left and right bracketing point, then interpolates between them. Example:
            /// points (2,200),(4,400),(8,800) and time 5. BinarySearch gives ~2, so left is (4,400)
            /// and right is (8,800). Linear gives 400+400*(1/4)=500; with UseLog it gives
            /// 400+400*(log5-log4)/(log8-log4) ≈ 528.8.
            /// </summary>
            public double CalculateRI(double _retentionTime)
            {
                double calculatedValue = 0;
                double leftValue = double.MinValue;
                double rightValue = double.MaxValue;
                double leftRI = 0;
                double rightRI = 0;

                //Check for Empty case.. 
                if (Pattern != null && Pattern.Count > 0)
                {
                    //Check less than the first value entered..
                    if (_retentionTime <= Pattern[0].Key)
                    {
                        // At or below the first point, the origin (0,0) is used as the left point.
                        // Because leftValue is 0, the log branch below is skipped and this is
                        // always linear: first point (2,200) and time 1 gives 100.
                        rightValue = Pattern[0].Key;
                        rightRI = Pattern[0].Value;
                        leftValue = 0;
                        leftRI = 0;
                    }
                    //Check greater than last..
                    else if (_retentionTime > Pattern[Pattern.Count - 1].Key)
                    {
                        // Beyond the last point, the slope of the last two points is extended. The
                        // index is computed at the requested time itself, so the final step
                        // returns rightRI directly. With only one point, the origin stands in for
                        // the previous point.
                        int i = Pattern.Count - 1;
                        leftValue = Pattern[i].Key;
                        leftRI = Pattern[i].Value;

                        double leftLess = 0;
                        double leftLessRI = 0;
                        if (i > 0)
                        {
                            leftLess = Pattern[i - 1].Key;
                            leftLessRI = Pattern[i - 1].Value;
                        }
                        rightValue = _retentionTime;
                        if (UseLog)
                        {
                            rightRI = leftRI + ((leftRI - leftLessRI) * ((Math.Log10(_retentionTime) - Math.Log10(leftValue)) / (Math.Log10(leftValue) - Math.Log10(leftLess))));
                        }
                        else
                        {
                            // Example: points (4,400),(8,800) and time 10 give 800+400*(2/4)=1000.
                            rightRI = leftRI + ((leftRI - leftLessRI) * ((_retentionTime - leftValue) / (leftValue - leftLess)));
                        }
                    }
                    ///This is a contained case where our _retentiontime somewhere between the min and max of our pattern..
                    else
                    {
                        // An exact hit returns its index; otherwise the complement is the first
                        // index with a larger time. Since both ends were handled above, the index
                        // here is at least 1.
                        int iValue = Pattern.BinarySearch(new KeyValuePair<double, double>(_retentionTime, 0), patternCompare);
                        if (iValue < 0)
                        {
                            iValue = ~iValue;
                        }
                        if (iValue > 0)
                        {
                            // On an exact hit, the right point equals the requested time, so the
                            // final step returns its stored index without interpolating.
                            rightValue = Pattern[iValue].Key;
                            rightRI = Pattern[iValue].Value;
                            leftValue = Pattern[iValue - 1].Key;
                            leftRI = Pattern[iValue - 1].Value;
                        }
                        else
                        {
                            rightValue = Pattern[iValue + 1].Key;
                            rightRI = Pattern[iValue + 1].Value;
                            leftValue = Pattern[iValue].Key;
                            leftRI = Pattern[iValue].Value;
                        }
                    }
                }
                //Empty pattern.. most recent case..
                else
                {
                    // With no points, 100 index units per time unit are assumed between the
                    // neighbouring whole numbers. For time 3.4, left is (3,300) and right is
                    // (4,400), giving 340. A whole-number time returns its value times 100
                    // exactly.
                    rightValue = Math.Ceiling(_retentionTime);
                    rightRI = rightValue * 100;
                    leftValue = Math.Floor(_retentionTime);
                    leftRI = leftValue * 100;
                }

                // Exact hits return the stored value, which also avoids dividing by zero when left
                // and right coincide.
                if (leftValue == _retentionTime)
                {
                    calculatedValue = leftRI;
                }
                else if (rightValue == _retentionTime)
                {
                    calculatedValue = rightRI;
                }
                else
                {
                    // Log10(0) is negative infinity, so log interpolation needs a positive left
                    // time.
                    if (UseLog && leftValue > 0)
                    {
                        calculatedValue = leftRI + ((rightRI - leftRI) * ((Math.Log10(_retentionTime) - Math.Log10(leftValue)) / (Math.Log10(rightValue) - Math.Log10(leftValue))));
                    }
                    else
                    {
                        calculatedValue = leftRI + ((rightRI - leftRI) * ((_retentionTime - leftValue) / (rightValue - leftValue)));
                    }
                }
                return calculatedValue;
            }

            /// <summary>
            /// Inverse of CalculateRI with the same bracketing steps, searched on the index column.
            /// Example: points (4,400),(8,800) and index 500 give 4+4*(100/400)=5 linearly. With
            /// UseLog it gives 10^(log4+(log8-log4)*0.25) ≈ 4.757, which CalculateRI maps back to
            /// 500.
            /// </summary>
            public double CalculateRTFromRI(double _rI)
            {
                double calculatedValue = 0;
                double leftValue = double.MinValue;
                double rightValue = double.MaxValue;
                double leftValueRT = 0;
                double rightValueRT = 0;

                if (Pattern != null && Pattern.Count > 0)
                {
                    //Check less than the first value entered..
                    if (_rI <= Pattern[0].Value)
                    {
                        // Below the first index, interpolates from (0,0); the zero left time
                        // forces the linear branch.
                        rightValueRT = Pattern[0].Key;
                        rightValue = Pattern[0].Value;
                        leftValue = 0;
                        leftValueRT = 0;
                    }
                    //Check greater than last..
                    else if (_rI > Pattern[Pattern.Count - 1].Value)
                    {
                        // Extends the slope of the last two points beyond the last index. In log
                        // mode, log10 of time is extended linearly in index. Example, linear:
                        // (4,400),(8,800) and index 1000 give 8+4*(200/400)=10.
                        int i = Pattern.Count - 1;
                        leftValueRT = Pattern[i].Key;
                        leftValue = Pattern[i].Value;

                        double leftLessRT = 0;
                        double leftLessValue = 0;
                        if (i > 0)
                        {
                            leftLessRT = Pattern[i - 1].Key;
                            leftLessValue = Pattern[i - 1].Value;
                        }
                        rightValue = _rI;
                        if (UseLog)
                        {
                            rightValueRT = Math.Pow(10, Math.Log10(leftValueRT) + ((Math.Log10(leftValueRT) - Math.Log10(leftLessRT)) * ((_rI - leftValue) / (leftValue - leftLessValue))));
                        }
                        else
                        {
                            rightValueRT = leftValueRT + ((leftValueRT - leftLessRT) * ((_rI - leftValue) / (leftValue - leftLessValue)));
                        }
                    }
                    //This is a contained case where our _retentiontime somewhere between the min and max of our pattern..
                    else
                    {
                        // The time 0 in the probe is ignored, because patternCompareValue compares
                        // only the index.
                        int iValue = Pattern.BinarySearch(new KeyValuePair<double, double>(0, _rI), patternCompareValue);
                        if (iValue < 0)
                        {
                            iValue = ~iValue;
                        }
                        if (iValue > 0)
                        {
                            rightValueRT = Pattern[iValue].Key;
                            rightValue = Pattern[iValue].Value;
                            leftValueRT = Pattern[iValue - 1].Key;
                            leftValue = Pattern[iValue - 1].Value;
                        }
                        else
                        {
                            rightValueRT = Pattern[iValue + 1].Key;
                            rightValue = Pattern[iValue + 1].Value;
                            leftValueRT = Pattern[iValue].Key;
                            leftValue = Pattern[iValue].Value;
                        }
                    }
                }
                //Empty pattern.. most recent case..
                else
                {
                    // With no points, time is index/100 between neighbouring hundreds: index 340
                    // lies between (300→3) and (400→4), giving 3.4.
                    rightValue = Math.Ceiling(_rI / 100) * 100;
                    rightValueRT = rightValue / 100;
                    leftValue = Math.Floor(_rI / 100) * 100;
                    leftValueRT = leftValue / 100;
                }

                if (leftValue == _rI)
                {
                    calculatedValue = leftValueRT;
                }
                else if (rightValue == _rI)
                {
                    calculatedValue = rightValueRT;
                }
                else
                {
                    // A positive left time is required before taking Log10.
                    if (UseLog && leftValueRT > 0)
                    {
                        calculatedValue = Math.Pow(10, Math.Log10(leftValueRT) + ((Math.Log10(rightValueRT) - Math.Log10(leftValueRT)) * ((_rI - leftValue) / (rightValue - leftValue))));
                    }
                    else
                    {
                        calculatedValue = leftValueRT + ((rightValueRT - leftValueRT) * ((_rI - leftValue) / (rightValue - leftValue)));
                    }
                }
                return calculatedValue;
            }
            #endregion

            #region updaters
            /// <summary>
            /// Scans for the first point whose time is at or above the new one and inserts before
            /// it. If the following point has the same time, that point is removed, so a repeated
            /// time replaces its point. Example: [(2,200),(4,400)] updated with (4,410) becomes
            /// [(2,200),(4,410)]. If no point is later, the new point is appended, which also
            /// covers an empty list.
            /// </summary>
            public void UpdatePattern(double _retentionTime, double _retentionIndex)
            {
                int i = 0;
                for (i = 0; i < Pattern.Count; ++i)
                {
                    if (Pattern[i].Key >= _retentionTime)
                    {
                        Pattern.Insert(i, new KeyValuePair<double, double>(_retentionTime, _retentionIndex));
                        if (Pattern[i + 1].Key == _retentionTime)
                        {
                            Pattern.RemoveAt(i + 1);
                        }
                        break;
                    }
                }
                // After a break, the list has grown by an insert, so i is below Count; equality
                // only happens when the loop ran through without inserting.
                if (i == Pattern.Count)
                    Pattern.Add(new KeyValuePair<double, double>(_retentionTime, _retentionIndex));
            }
            /// <summary>
            /// Same effect using BinarySearch: an empty list gets a plain add, a missing time is
            /// inserted at the complement index, and an existing time is replaced in place. A null
            /// Pattern is ignored.
            /// </summary>
            public void UpdatePattern(KeyValuePair<double, double> _pair)
            {
                if (Pattern != null)
                {
                    int i = Pattern.BinarySearch(new KeyValuePair<double, double>(_pair.Key, 0), patternCompare);
                    if (Pattern.Count == 0)
                    {
                        Pattern.Add(_pair);
                    }
                    else if (i < 0)
                    {
                        i = ~i;
                        Pattern.Insert(i, _pair); 
                    }
                    else
                    {
                        Pattern.RemoveAt(i);
                        Pattern.Insert(i, _pair); 
                    }
                }
            }
            #endregion

            /// <summary>
            /// Copies the point list into a new list; since the pairs are value types, editing the
            /// clone's points leaves the stored pattern unchanged. The Guid is kept, so saving the
            /// clone replaces the original.
            /// </summary>
            public RIPattern Clone()
            {
                RIPattern clone = new RIPattern();
                clone.Name = this.Name;
                clone.Key = this.Key;
                clone.UseLog = this.UseLog;
                clone.ColType = this.ColType;
                clone.Pattern = new List<KeyValuePair<double, double>>(this.Pattern.Count);
                this.Pattern.ForEach(item => clone.Pattern.Add(new KeyValuePair<double, double>(item.Key, item.Value)));
                return clone;
            }
        }

        /// <summary>
        /// Matches by exact name, across all column types.
        /// </summary>
        public bool Exists(string _name)
        {
            return m_AllSavedPatterns.Exists(p => p.Name == _name);
        }

        /// <summary>
        /// Used by SavePattern to decide whether an older copy must be removed first.
        /// </summary>
        public bool Exists(Guid _key)
        {
            return m_AllSavedPatterns.Exists(p => p.Key == _key);
        }

        /// <summary>
        /// "0" yields an empty pattern. "1" yields the first pattern of this column type, which is
        /// the latest saved. Any other key must parse as a Guid and match both key and column type.
        /// Unparsable keys and misses yield a new empty RIPattern, never null.
        /// </summary>
        public RIPattern GetPattern(string _key, RIColTypes _columnType)
        {
            RIPattern matchingPattern = null;
            if(_key != RIPattern_None)
            {
                if (_key == RIPattern_MostRecent)
                {
                    matchingPattern = m_AllSavedPatterns.FirstOrDefault(p => p.ColType == _columnType);
                }
                else
                {
                    Guid key = Guid.Empty;
                    try
                    {
                        key = new Guid(_key);
                        matchingPattern = m_AllSavedPatterns.FirstOrDefault(p => p.ColType == _columnType && p.Key == key);
                    }
                    catch
                    {
                        key = Guid.Empty;
                    }
                }
            }
            return matchingPattern ?? new RIPattern();
        }

        /// <summary>
        /// "1" is not a Guid, so parsing throws and the catch handles MostRecent, here the latest
        /// pattern of any column type. "0", null and unknown keys all end as an empty pattern.
        /// </summary>
        public RIPattern GetPattern(string _key)
        {
            Guid parseKey = Guid.Empty;
            RIPattern matchPattern = null;
            try
            {
                parseKey = new Guid(_key);
                matchPattern = GetPattern(parseKey);
            }
            catch
            {
                if (_key == RIPattern_MostRecent)
                {
                    matchPattern = GetLatestPattern();
                }
            }
            if (matchPattern == null)
                matchPattern = new RIPattern();

            return matchPattern;
        }

        private RIPattern GetPattern(Guid _key)
        {
            return m_AllSavedPatterns.FirstOrDefault(p => p.Key == _key);
        }

        private RIPattern GetLatestPattern()
        {
            // The front of the list holds the latest save, or the first pattern in file order
            // after a load.
            return m_AllSavedPatterns.FirstOrDefault();
        }

        public RIPattern GetPatternClone(string _key, RIColTypes _colType)
        {
            // Returns a copy so callers can edit points without altering the cached pattern.
            return GetPattern(_key, _colType).Clone();
        }

        public List<KeyValuePair<string, string>> GetPatternNameLists()
        {
            List<KeyValuePair<string, string>> returnData = new List<KeyValuePair<string, string>>();
            returnData.Clear();
            // The "0" and "1" entries always come first, followed by every saved pattern of any
            // column type. This overload does not check RequiresDataLoad.
            returnData.AddRange(new KeyValuePair<string, string>[] { new KeyValuePair<string, string>(RIPattern_None, Localization.EnumString(RIPatternType.None)), new KeyValuePair<string, string>(RIPattern_MostRecent, Localization.EnumString(RIPatternType.MostRecent)) });
            foreach (RIPattern p in m_AllSavedPatterns)
            {
                returnData.Add(new KeyValuePair<string, string>(p.Key.ToString(), p.Name));
            }
            // With no saved patterns, "Most recent" would mean nothing, so only "None" is left.
            if (returnData.Count == 2)
            {
                returnData.RemoveAt(1);
            }
            return returnData;
        }

        /// <summary>
        /// Builds ListItemHolder entries for one column type and reports the index of
        /// sSelectPatternKey in iMatch. Example: patterns p1, p2 and p3 of this type with p2
        /// selected give [None, MostRecent, p1, p2, p3] and iMatch 3.
        /// </summary>
        public object[] GetPatternNameLists(string sSelectPatternKey, RIColTypes colType, ref int iMatch)
        {
            List<object> returnData = new List<object>();
            returnData.Clear();
            returnData.Add(new ListItemHolder(RIPattern_None, Localization.EnumString(RIPatternType.None)));
            returnData.Add(new ListItemHolder(RIPattern_MostRecent, Localization.EnumString(RIPatternType.MostRecent)));
            iMatch = -1;
            // Picks up changes another process wrote since this instance last loaded or saved.
            if (RequiresDataLoad)
                LoadAllPatterns();
            foreach (RIPattern p in m_AllSavedPatterns)
            {
                if (p.ColType == colType)
                {
                    returnData.Add(new ListItemHolder(p.Key.ToString(), p.Name));
                }
                // Checked after the add, so Count-1 is the new item's index.
                if (p.ColType == colType && p.Key.ToString() == sSelectPatternKey)
                {
                    iMatch = returnData.Count - 1;
                }
            }
            // With no pattern of this type, only "None" remains and is selected. An unmatched
            // selection picks "Most recent" when "1" was asked for, otherwise "None".
            if (returnData.Count == 2)
            {
                returnData.RemoveAt(1);
                iMatch = 0;
            }
            else if(iMatch == -1)
            {
                if(sSelectPatternKey == RIPattern_MostRecent)
                {
                    iMatch = 1;
                }
                else
                {
                    iMatch = 0;
                }
            }
            return returnData.ToArray();
        }
        
        /// <summary>
        /// Order of steps: back up the file, open it exclusively, load it, drop any node and list
        /// entry with the same key, put the new pattern first in both, and rewrite the stream. If
        /// the write fails, the backup is restored. A null pattern is ignored.
        /// </summary>
        public void SavePattern(RIPattern _riPattern)
        {
            if (_riPattern == null)
                return;
            // Serializes this with LoadAllPatterns within the process; the file itself is opened
            // with FileShare.None.
            lock (m_AllSavedPatterns)
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                XmlNode node;

                string sFinalPath = Preferences.AppDataPath("patterns.xml");
                string sTmpPath = Preferences.AppDataPath("patterns.old");
                // If an old backup cannot be deleted, a "1" is appended and a fresh name is used
                // instead.
                if (File.Exists(sTmpPath))
                {
                    try
                    {
                        File.Delete(sTmpPath);
                    }
                    catch
                    {
                        sTmpPath += "1";
                    }
                }
                bool copySuccedded = false;
                if (File.Exists(sFinalPath))
                {
                    // Each failed copy appends another "1" to the backup name while the source is
                    // still readable. Once the source cannot be opened, the loop stops with
                    // copySuccedded false.
                    do
                    {
                        try
                        {
                            File.Copy(sFinalPath, sTmpPath, true);
                            copySuccedded = true;
                        }
                        catch
                        {
                            // A source that cannot be read would fail under every backup name.
                            try
                            {
                                using (File.OpenRead(sFinalPath)) { }
                            }
                            catch
                            {
                                break;
                            }
                            sTmpPath += "1";
                        }
                    } while (!copySuccedded);
                }

                bool boFailed = false;

                // OpenOrCreate creates a missing file. An empty or unreadable document fails Load,
                // leaving doc null, and a bare root is built below.
                using (Stream readerStream = Preferences.WaitFileStream(Preferences.AppDataPath("patterns.xml"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None))
                {

                    readerStream.Position = 0;
                    try
                    {
                        // Keeps the existing formatting; the whitespace node inserted later puts
                        // the new element on its own indented line.
                        doc.PreserveWhitespace = true;
                        doc.Load(readerStream);
                    }
                    catch
                    {
                        doc = null;
                    }

                    // Removing first keeps each key unique in the list and the file. Guid.ToString
                    // yields only hex digits and hyphens, so it fits inside the quoted XPath
                    // literal.
                    if (Exists(_riPattern.Key))
                    {
                        m_AllSavedPatterns.RemoveAll(p => p.Key == _riPattern.Key);
                        if (doc != null)
                        {
                            node = doc.SelectSingleNode("xml/pattern[@key = '" + _riPattern.Key.ToString() + "']");
                            if (node != null)
                            {
                                node.ParentNode.RemoveChild(node);
                            }
                        }
                    }
                    // Position 0 is what makes this pattern the "most recent" one for lookups.
                    m_AllSavedPatterns.Insert(0, _riPattern);

                    if (doc == null)
                    {
                        doc = new XmlDocument();
                        doc.XmlResolver = null;
                        doc.PreserveWhitespace = true;
                        doc.LoadXml("<xml>\r\n</xml>");
                    }

                    // Inserted before the root's first child, so file order matches the list and a
                    // later reload keeps the newest pattern first.
                    XmlNode myNode = doc.SelectSingleNode("xml").InsertBefore(doc.CreateElement("pattern"), doc.SelectSingleNode("xml").FirstChild);
                    myNode.Attributes.Append(doc.CreateAttribute("key")).Value = _riPattern.Key.ToString();
                    myNode.Attributes.Append(doc.CreateAttribute("name")).Value = _riPattern.Name;
                    myNode.Attributes.Append(doc.CreateAttribute("uselog")).Value = _riPattern.UseLog ? "1" : "0";
                    // Any column type other than Standard or Normal is written as "p";
                    // PatternFromXml reads "p" and any unknown letter back as Polar.
                    myNode.Attributes.Append(doc.CreateAttribute("coltype")).Value = (_riPattern.ColType == RIColTypes.Standard) ? "s" : (_riPattern.ColType == RIColTypes.Normal) ? "n" : "p";
                    foreach (KeyValuePair<double, double> pair in _riPattern.Pattern)
                    {
                        XmlNode valuePair = doc.CreateElement("RT");

                        // Time is stored in an attribute with up to eight decimals and the index
                        // as element text. Both use the current culture, as do the TryParse calls
                        // on load.
                        valuePair.Attributes.SetNamedItem(doc.CreateAttribute("value")).Value = pair.Key.ToString("0.########");

                        valuePair.AppendChild(doc.CreateTextNode(pair.Value.ToString()));

                        myNode.AppendChild(valuePair);
                    }

                    doc.SelectSingleNode("xml").InsertBefore(doc.CreateTextNode("\r\n    "), myNode);

                    try
                    {
                        // Truncating before saving keeps leftover bytes of a longer old document
                        // from trailing the new one.
                        readerStream.Position = 0;
                        readerStream.SetLength(0);
                        doc.Save(readerStream);
                    }
                    catch (Exception ex)
                    {
                        boFailed = true;
                        Tracer.Exception(ex);
                    }
                }
                // Deletes the partial file and moves the backup back. If no backup was made, the
                // move fails and is ignored.
                if (boFailed)
                {
                    try
                    {
                        File.Delete(sFinalPath);
                    }
                    catch
                    { }
                    try
                    {
                        File.Move(sTmpPath, sFinalPath);
                    }
                    catch
                    { }
                }
                // Recording the time of this process's own write keeps RequiresDataLoad from
                // treating it as an outside change.
                m_WriteTime = File.GetLastWriteTime(Preferences.AppDataPath("patterns.xml"));
            }
        }
        /// <summary>
        /// Replaces the list with the file's contents, in file order. A missing file or one that
        /// fails to parse leaves the list empty.
        /// </summary>
        private void LoadAllPatterns()
        {
            lock (m_AllSavedPatterns)
            {
                m_AllSavedPatterns.Clear();
                if (File.Exists(Preferences.AppDataPath("patterns.xml")))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    // Read with shared read access, so other readers are not blocked.
                    using (Stream readerStream = Preferences.WaitFileStream(Preferences.AppDataPath("patterns.xml"), FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        try
                        {
                            doc.Load(readerStream);
                        }
                        catch
                        {
                            doc = null;
                        }

                        if (doc != null)
                        {
                            XmlNodeList patternNodes = doc.SelectNodes("xml/pattern");
                            for (int i = 0; i < patternNodes.Count; ++i)
                            {
                                m_AllSavedPatterns.Add(PatternFromXml(patternNodes[i]));
                            }
                        }
                    }


                    //We set our write time here since we are aleady skipping when there is no file..
                    m_WriteTime = File.GetLastWriteTime(Preferences.AppDataPath("patterns.xml"));
                }
            }
        }

        /// <summary>
        /// Requires name, key and coltype attributes; uselog is optional and defaults to false.
        /// Each child whose value attribute and text both parse as numbers becomes a point, and the
        /// rest are skipped.
        /// </summary>
        private RIPattern PatternFromXml(XmlNode _patternNode)
        {
            RIPattern returnPattern = new RIPattern();

            returnPattern.Name = _patternNode.Attributes.GetNamedItem("name").Value;
            returnPattern.Key = new Guid(_patternNode.Attributes.GetNamedItem("key").Value);
            string colTypeString = _patternNode.Attributes.GetNamedItem("coltype").Value;
            // Uses the same letter mapping SavePattern writes.
            returnPattern.ColType = (colTypeString == "s") ? RIColTypes.Standard : (colTypeString == "n") ? RIColTypes.Normal : RIColTypes.Polar;

            XmlNode useLogAttribute = _patternNode.Attributes.GetNamedItem("uselog");
            if (useLogAttribute != null)
            {
                returnPattern.UseLog = useLogAttribute.Value == "1";
            }
            
            foreach (XmlNode node in _patternNode)
            {
                double retentionTime, retentionIndex;
                if (double.TryParse(node.Attributes.GetNamedItem("value").Value, out retentionTime)
                    && double.TryParse(node.InnerText, out retentionIndex))
                {
                    returnPattern.Pattern.Add(new KeyValuePair<double, double>(retentionTime, retentionIndex));
                }
            }
            //Make sure its sorted before returning..
            returnPattern.Pattern.Sort(patternCompare);
            // Sorted by time, as the BinarySearch calls in the calculators require.
            return returnPattern;
        }

        #endregion
    }
}
