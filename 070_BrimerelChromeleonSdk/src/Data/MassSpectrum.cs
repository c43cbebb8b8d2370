using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.RawData.Collections;
using Brimerel.Torrerix.Sdk.Common;

namespace Brimerel.Torrerix.Sdk.Data
{
	/// <summary>
	/// Represents the DataVault implementation of a mass spectrum.
	/// </summary>
	internal class MassSpectrum : AdapterItem<Mivotor.Torrerix.RawData.IMassSpectrum>, IMassSpectrum
	{
		/// <summary>
		/// Creates and initializes a new instance of the <see cref="MassSpectrum"/> class.
		/// </summary>
		public MassSpectrum(Mivotor.Torrerix.RawData.IMassSpectrum spectrum) : base(spectrum)
		{ }

		#region IMassSpectrum members

		/// <summary>
		/// Built on the first read of DataPoints and then kept for the lifetime of this wrapper.
		/// </summary>
		private DataPointList m_DataPointsAdapter;

		/// <summary>
		/// Returns the intensity value of the most abundant signal for the spectrum.
		/// </summary>
		public double BasePeakIntensity
		{
			get
			{
				return Adaptee.BasePeakIntensity;
			}
		}

		/// <summary>
		/// Returns the m/z-value with maximum intensity for the spectrum.
		/// </summary>
		public double BasePeakMass
		{
			get
			{
				return Adaptee.BasePeakMass;
			}
		}

		/// <summary>
		/// Returns retention time of the spectrum.
		/// </summary>
		public double RetentionTime
		{
			get
			{
				return Adaptee.RetentionTime;
			}
		}

		/// <summary>
		/// Returns the scan filter text if available, returns null otherwise.
		/// </summary>
		public string Filter
		{
			get
			{
				// Null is passed through unchanged when the spectrum has no scan filter.
				return Adaptee.Filter;
			}
		}

		/// <summary>
		/// Returns whether the spectrum is a centroid spectrum.
		/// </summary>
		public bool IsCentroid
		{
			get
			{
				return Adaptee.IsCentroid;
			}
		}

		/// <summary>
		/// Returns the scan number of the spectrum.
		/// </summary>
		public int ScanNumber
		{
			get
			{
				return Adaptee.ScanNumber;
			}
		}

		/// <summary>
		/// Returns data points of the spectrum in a <see cref="T:IDataPointCollection">collection</see> based at zero index.
		/// </summary>
		public Interfaces.RawData.Collections.IDataPointList DataPoints
		{
			get
			{
				if (m_DataPointsAdapter == null)
				{
					// Receives the spectrum itself rather than a separate point list.
					m_DataPointsAdapter = new DataPointList(Adaptee);
				}

				return m_DataPointsAdapter;
			}
		}

		#endregion
	}
}
