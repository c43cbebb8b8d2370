using System;
using System.ComponentModel;

namespace BrimerelFisher.CommonCore.QuantitationGraphics
{
	/// <summary>
	/// Simple class to contain data for the <see cref="SpectrumPeakLabelBuilder"/>
	/// to transfer the settings for individual label settings
	/// </summary>
	[Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
	public class SpectrumLabelsControlData : Attribute, ICloneable
	{
        /// <summary>
        /// Gets or sets a value indicating whether to show flags identifies all of the flags for the peaks
        /// </summary>
        public bool SpecLabelFlags { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to show the label of just the mass
		/// 
		/// This is not combined with any other labels
        /// </summary>
        public bool LabelMass { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to show a label for the width
        /// </summary>
        public bool LabelWidth { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to show a label for the noise band
        /// </summary>
        public bool LabelNoise { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to show a label for the baseline
        /// </summary>
        public bool LabelBaseline { get; set; }

        /// <summary>
        /// Gets or sets if the label charge should be set
        /// </summary>
        public bool LabelCharge { get; set; }

        /// <summary>
        /// Gets or sets if the label resolution should be set
        /// </summary>
        public bool LabelResolution { get; set; }

        /// <summary>
        /// Gets or sets m/z cutoff for the next two labels
        /// This is the greatest m/z that will be considered relative, anything large than this value will be absolute
        /// </summary>
        public double LabelRelativeToMass { get; set; }

		#region constructors: empty & full
        /// <summary>
        /// Default Constructor
        /// </summary>
		public SpectrumLabelsControlData()
		{
			// use it as given
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public SpectrumLabelsControlData(bool specFlags, bool mass, bool width, bool noise, bool baseline, bool charge, bool resolution, double relativeToMass)
		{
			// Each flag is stored exactly as passed. No combination is rejected, so mass may be
			// turned on together with the other labels.
			SpecLabelFlags = specFlags;
			LabelMass = mass;
			LabelWidth = width;
			LabelNoise = noise;
			LabelBaseline = baseline;
			LabelCharge = charge;
			LabelResolution = resolution;
			// The value is kept for callers to read. Nothing in the label builder reads it, so it
			// has no effect on the text produced there.
			LabelRelativeToMass = relativeToMass;
		}
		#endregion

		#region ICloneable Members
        /// <summary>
        /// MemberwiseClone
        /// </summary>
        /// <returns>MemberwiseClone</returns>
		public object Clone()
		{
			// The copy is shallow, but every member is a bool or a double, so the clone shares no
			// state with this instance and later edits to either one do not affect the other.
			return MemberwiseClone();
		}
		#endregion
	}
}
