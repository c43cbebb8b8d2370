/*
 * Maps a peak width to a response time and a DCR value through a lookup table, and maps a known
 * DCR and response time pair back to a peak width. The constructor picks one of three tables from
 * the maximum of the DCR numeric type. Each record holds a peak width threshold with its response
 * time and DCR. The peak width is set as text through PeakWidthBindingValue, which parses and
 * range-checks it. The Get methods pick the record for the current width and clamp its values to
 * the numeric types' ranges, and the combo fillers list the table values that fall inside those
 * ranges.
 */
namespace Mivotor.DDK.V2.EllaNor.EditorPlugIn
{
	using System;
	using System.Globalization;
	using System.Linq;
	using System.Windows.Forms;
	using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
	using Mivotor.Torrerix.DDK.V2.Symbols;
	using Mivotor.Torrerix.DDK.V2.Symbols.Client;
	using Mivotor.DDK.V2.EllaNor.EditorPlugIn.Properties;

	internal class DcrCalculator
	{
		/// <summary>
		/// Default width until PeakWidthBindingValue is set; with the M10 table, 0.04 selects the
		/// 0.032 record, giving response time 160 and DCR 6.25.
		/// </summary>
		private static double s_InitialPeakWidth = 0.04;
		private static double s_MinimumPeakWidth = 0.001;
		private static double s_MaximumPeakWidth = 1;

		/// <summary>
		/// Records are in ascending peak width order, which SelectRecord and
		/// GetPeakWidthFromDcrAndResponseTime depend on.
		/// </summary>
		private static DcrRecord[] s_M10Records = new[]
		{
			new DcrRecord(0.0, 0.0, 12.5),
			new DcrRecord(0.016, 80.0, 12.5),
			new DcrRecord(0.032, 160.0, 6.25),
			new DcrRecord(0.05, 240.0, 4.167),
			new DcrRecord(0.064, 320.0, 3.125),
			new DcrRecord(0.125, 640.0, 1.5625),
			new DcrRecord(0.25, 1280.0, (25.0 / 32.0)),
			new DcrRecord(0.4, 2000.0, 0.5)
		};

		private static DcrRecord[] s_M20Records = new[]
		{
			new DcrRecord(0.0, 0.0, 40.0),
			new DcrRecord(0.005, 25.0, 40.0),	
			new DcrRecord(0.016, 80.0, 12.5),
			new DcrRecord(0.032, 160.0, 6.25),
			new DcrRecord(0.05, 240.0, 4.167),
			new DcrRecord(0.064, 320.0, 3.125),
			new DcrRecord(0.125, 640.0, 1.5625),
			new DcrRecord(0.25, 1280.0, (25.0 / 32.0)),
			new DcrRecord(0.4, 2000.0, 0.5)
		};

		private static DcrRecord[] s_M20NexeraRecords = new[]
		{
			new DcrRecord(0.0, 0.0, 100.0),
			new DcrRecord(0.002, 10.0, 100.0),
			new DcrRecord(0.005, 25.0, 40.0),
			new DcrRecord(0.016, 80.0, 12.5),
			new DcrRecord(0.032, 160.0, 6.25),
			new DcrRecord(0.05, 240.0, 4.167),
			new DcrRecord(0.064, 320.0, 3.125),
			new DcrRecord(0.125, 640.0, 1.5625),
			new DcrRecord(0.25, 1280.0, (25.0 / 32.0)),
			new DcrRecord(0.4, 2000.0, 0.5)
		};

		private ITypeNumeric m_TypeResponseTime;
		private ITypeNumeric m_TypeDcr;
		private double m_PeakWidth;
		private DcrRecord[] m_DcrRecords;

		public DcrCalculator(ITypeNumeric typeResonseTime, ITypeNumeric typeDcr)
		{
            m_TypeResponseTime = typeResonseTime;
            m_TypeDcr = typeDcr;
            m_PeakWidth = s_InitialPeakWidth;
            // Range must not be null here. A maximum of 25 selects M10, 40 selects M20, and 100
            // selects M20Nexera.
            if (typeDcr.Range.Maximum > 35)
            {
                m_DcrRecords = (typeDcr.Range.Maximum > 95) ? s_M20NexeraRecords : s_M20Records;
            }
            else
            {
                m_DcrRecords = s_M10Records;
            }
        }

		public static FormatException TryParsePeakWidth(string text, out double peakWidth)
		{
			// Returns the error instead of throwing it so callers can choose how to report it. A
			// null text fails here on Trim.
			if (text.Trim().Length == 0)
			{
				peakWidth = 0;
				return new FormatException(Resources.InvalidPeakWidthValue);
			}

			// Parsing uses the current culture; negative values are rejected here, and the minimum
			// and maximum are enforced only by the setter.
			if (double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture.NumberFormat, out peakWidth) && peakWidth >= 0)
			{
				return null;
			}

			return new FormatException(Resources.InvalidPeakWidthValue);
		}

		public string PeakWidthRangeBindingValue
		{
			get
			{
				string min = s_MinimumPeakWidth.ToString("N3", NumberFormatInfo.CurrentInfo);
				string max = s_MaximumPeakWidth.ToString("N2", NumberFormatInfo.CurrentInfo);
				// With a culture that uses a dot as the decimal separator this gives "[0.001 ..
				// 1.00 min]".
				return string.Format("[{0} .. {1} min]", min, max);
			}
		}

		public string PeakWidthBindingValue
		{
			get { return m_PeakWidth.ToString("N3", NumberFormatInfo.CurrentInfo); }
			set
			{
				double peakWidth;
				FormatException ex = TryParsePeakWidth(value, out peakWidth);
				if (ex != null)
				{
					throw ex;
				}

				// For example, "0.0005" parses but is rejected here as out of range.
				if (peakWidth < s_MinimumPeakWidth || peakWidth > s_MaximumPeakWidth)
				{
					throw new ArgumentOutOfRangeException("Peak Width");
				}

				m_PeakWidth = peakWidth;
			}
		}

		public string GetResponseTimeBindingValue(FormatInfo formatInfo)
		{
			return m_TypeResponseTime.ToString(GetResponseTime(), formatInfo);
		}

		public string GetDcrBindingValue(FormatInfo formatInfo)
		{
			return m_TypeDcr.ToString(GetDcr(), formatInfo);
		}

		public double GetResponseTime()
		{
			return LimitValue(m_TypeResponseTime, SelectRecord(m_PeakWidth).ResponseTime);
		}

		public double GetDcr()
		{
			return LimitValue(m_TypeDcr, SelectRecord(m_PeakWidth).Dcr);
		}

		public string GetPeakWidthFromDcrAndResponseTime(double? dcr, double? responseTime)
		{
			int index = this.GetValidRecordFromDcrAndResponseTime(dcr, responseTime);
			if (index < 0)
			{
				return null;
			}

			// Returns the next record's threshold because SelectRecord needs a width strictly
			// greater than a threshold. With M10, DCR 6.25 and response 160 match index 2, which
			// gives 0.050, and SelectRecord(0.05) returns index 2 again. A match on the last
			// record gives the 1 min maximum.
			double peakWidth = index == m_DcrRecords.Length - 1
				? s_MaximumPeakWidth
				: m_DcrRecords[index + 1].PeakWidth;
			return peakWidth.ToString("N3", NumberFormatInfo.CurrentInfo);
		}

		public void FillComboWithPreferredDcrValues(ComboBox combo)
		{
			if (combo == null)
			{
				throw new ArgumentNullException("combo");
			}

			//
			// Fill the drop-down with texts.
			//
			combo.Items.Clear();
			// The leading empty entry leaves the combo with a blank choice.
			combo.Items.Add(string.Empty);

			double lastValue = double.NegativeInfinity;
			// Reversal lists DCR values in ascending order; the check against lastValue drops only
			// adjacent repeats, such as the two 12.5 entries in M10.
			foreach (DcrRecord record in Enumerable.Reverse(m_DcrRecords))
			{
				if (record.Dcr >= m_TypeDcr.Range.Minimum &&
					record.Dcr <= m_TypeDcr.Range.Maximum &&
					lastValue != record.Dcr)
				{
					combo.Items.Add(m_TypeDcr.ToString(record.Dcr, NumericFormatInfo.DefaultFormat));
					lastValue = record.Dcr;
				}
			}
		}

		public void FillComboWithPreferredResponseValues(ComboBox combo)
		{
			if (combo == null)
			{
				throw new ArgumentNullException("combo");
			}

			//
			// Fill the drop-down with texts.
			//
			combo.Items.Clear();
			combo.Items.Add(string.Empty);

			double lastValue = double.NegativeInfinity;
			// The table order already gives ascending response times, so no reversal is needed
			// here.
			foreach (DcrRecord record in m_DcrRecords)
			{
				if (record.ResponseTime >= m_TypeResponseTime.Range.Minimum &&
					record.ResponseTime <= m_TypeResponseTime.Range.Maximum &&
					lastValue != record.ResponseTime)
				{
					combo.Items.Add(m_TypeResponseTime.ToString(record.ResponseTime, NumericFormatInfo.DefaultFormat));
					lastValue = record.ResponseTime;
				}
			}
		}

		private int GetValidRecordFromDcrAndResponseTime(double? dcr, double? responseTime)
		{
			if (dcr == null || responseTime == null)
			{
				return -1;
			}

			for (int i = 0; i < m_DcrRecords.Length; i++)
			{
				DcrRecord record = m_DcrRecords[i];
				// Exact floating-point equality: a value clamped by LimitValue to a range bound
				// that is not in the table finds no record.
				if (record.Dcr == dcr.Value && record.ResponseTime == responseTime.Value)
				{
					return i;
				}
			}

			return -1;
		}

		private static double LimitValue(ITypeNumeric type, double value)
		{
			// With no range defined, the value is returned unclamped.
			if (type.Range != null)
			{
				if (value > type.Range.Maximum)
				{
					return type.Range.Maximum;
				}

				if (value < type.Range.Minimum)
				{
					return type.Range.Minimum;
				}
			}

			return value;
		}

		private DcrRecord SelectRecord(double peakWidth)
		{
			// Scans from the highest threshold down and takes the first record whose threshold
			// lies strictly below the width. With M20, a width of 0.3 selects the 0.25 record
			// (1280, 0.78125). Widths at or below the threshold of record 1 fall back to record 0.
			for (int i = m_DcrRecords.Length - 1; i > 0; i--)
			{
				if (peakWidth > m_DcrRecords[i].PeakWidth)
				{
					return m_DcrRecords[i];
				}
			}

			return m_DcrRecords[0];
		}

		/// <summary>
		/// Immutable row of a lookup table: the peak width threshold and the response time and DCR
		/// that apply above it.
		/// </summary>
		internal class DcrRecord
		{
			private double m_PeakWidth;
			private double m_ResponseTime;
			private double m_Dcr;

			public DcrRecord(double peakWidth, double responseTime, double dcr)
			{
				m_PeakWidth = peakWidth;
				m_ResponseTime = responseTime;
				m_Dcr = dcr;
			}

			public double PeakWidth
			{
				get { return m_PeakWidth; }
			}

			public double ResponseTime
			{
				get { return m_ResponseTime; }
			}

			public double Dcr
			{
				get { return m_Dcr; }
			}
		}
	}
}
