/*
 * Identifies one item in the data: which file, which scan by retention time and filter, what
 * chromatogram, processing and spectrum type, and which element is selected. Its defaults describe
 * a full spectrum with all-ions processing and an extracted-ion chromatogram;
 * ModificationSummaryReportParameters derives from it and inherits these fields.
 */
using System;

namespace AlgorithmsLayer
{

	[Serializable]
	public class ItemIdentifier {
		private double _retentionTime; // retention time for a scan
		
		/// <summary>
		/// The file number starts at 0, like the retention time; the class records no rule about
		/// which values are valid.
		/// </summary>
		private int _fileNumber;
        private int _selectedId;      // selected element in particular structure
                               
		private string _filename;      // filename
		private string _scanFilter;    // filter value 

	    private ChromatogramType _chromatogramType;
		private MassAnalyzerProcessingType _processingType;
        private SpectrumType _spectrumType;

		public ItemIdentifier() {
			_retentionTime = 0.0;
			_fileNumber = 0;
            // Set to -1 rather than 0, so a new identifier cannot be mistaken for one that points
            // at element 0 of a zero-based structure.
            _selectedId = -1;
			_filename = "";
			_scanFilter = "";
			_chromatogramType = ChromatogramType.ExtractedIon;
			_processingType = MassAnalyzerProcessingType.AllIons;
			_spectrumType = SpectrumType.Full;
		}

        public double RetentionTime {
            set { _retentionTime = value; }

            get { return _retentionTime; }
        }

        public int FileNumber {
            set { _fileNumber = value; }

            get { return _fileNumber; }
        }

        public int SelectedId {
            set { _selectedId = value; }

            get { return _selectedId; }
        }

		public string Filename {
			set { _filename = value; }

			get { return _filename; }
		}

		public string ScanFilter {
			set { _scanFilter = value; }

			get { return _scanFilter; }
		}

		public ChromatogramType SelectedChromatogramType {
			set { _chromatogramType = value; }

			get { return _chromatogramType; }
		}

		public MassAnalyzerProcessingType SelectedProcessingType {
			set { _processingType = value; }

			get { return _processingType; }
		}

		public SpectrumType SelectedSpectrumType {
			set { _spectrumType = value; }
			
            get { return _spectrumType; } 
		}
	}
}
