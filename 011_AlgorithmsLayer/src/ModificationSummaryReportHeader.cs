/*
 * Serializable per-file header for the modification summary report: the raw file name, sample
 * name, a file comment, relative load and peptide map quality.
 */
using System;

namespace AlgorithmsLayer
{
    [Serializable]
    public class ModificationSummaryReportHeader
    {
        #region Private Members

        private string _filename;
        private string _sampleName;
        private string _commentRawFile;

        /// <summary>
        /// RelativeLoad and PeptideMapQuality are plain doubles, and their setters accept any
        /// value, including NaN or negatives.
        /// </summary>
        private double _relativeLoad;
        private double _peptideMapQuality;

        /// <summary>
        /// Starts with empty strings and zero numbers, so a header can be displayed before any
        /// values are copied in.
        /// </summary>
        public ModificationSummaryReportHeader()
        {
            _filename = "";
            _sampleName = "";
            _commentRawFile = "";

            _relativeLoad = 0.0;
            _peptideMapQuality = 0.0;
        }        
        #endregion

        #region Properties

        public string Filename
        {
            get { return _filename; }

            set { _filename = value; }
        }		

        public string SampleName
        {
            get { return _sampleName; }

            set { _sampleName = value; }
        }		

        public string CommentRawFile
        {
            get { return _commentRawFile; }

            set { _commentRawFile = value; }
        }		

        public double RelativeLoad
        {
            get { return _relativeLoad; }

            set { _relativeLoad = value; }
        }		

        public double PeptideMapQuality
        {
            get { return _peptideMapQuality; }

            set { _peptideMapQuality = value; }
        }
        #endregion
    }
}
