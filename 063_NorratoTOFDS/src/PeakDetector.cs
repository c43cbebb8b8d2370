using System;
using System.Collections.Generic;
using System.Linq;

namespace Norrato.TOFDS
{
	/// <summary>
	/// Finds local maxima and minima in a sampled trace and builds a piecewise linear baseline that
	/// stays on or below the signal.
	/// </summary>
	public class PeakDetector
	{
		/// <summary>
		/// Search for valley indices in a region and put the indices in an int array reference that is passed out from the region.
		/// </summary>
		/// <param name="arrXData">X axis data of the region being searched valleys in.</param>
		/// <param name="arrYData">Y axis data of the region being searched valleys in.</param>
		/// <param name="nCoefficient">coefficient of the search.</param>
		/// <param name="arrValleyIndex">reference of the array that will be passed out with the valley indices.</param>
		public static void GetValleys(double[] arrXData, double[] arrYData, int nCoefficient, ref int[] arrValleyIndex)
		{
			// Peaks found along the way are discarded here; only the valley array reaches the
			// caller.
			int[] peakIndex = null;
			GetPeaksAndValleys(arrXData, arrYData, nCoefficient, ref peakIndex, ref arrValleyIndex);
		}

		/// <summary>
		/// Search for peak indices and valley indices in a region of the chromatograpm and put the indices in an int array reference that is passed out from the region.
		/// This method won't delete the peak indices which are not attached to any valleys.
		/// </summary>
		/// <param name="arrXData">X axis data of the region being searched valleys in.</param>
		/// <param name="arrYData">Y axis data of the region being searched valleys in.</param>
		/// <param name="nCoefficient">coefficient of the search.</param>
		/// <param name="arrPeakIndex">peak indices will be stored in this array.</param>
		/// <param name="arrValleyIndex">valley indices will be stored in this array.</param>
		public static void GetPeaksAndValleys(double[] arrXData, double[] arrYData, int nCoefficient, ref int[] arrPeakIndex, ref int[] arrValleyIndex)
		{
			// The trace alternates between looking for a peak and looking for a valley, so peaks
			// and valleys always interleave.
			List<int> peaks = new List<int>();
			List<int> valleys = new List<int>();
			bool search_for_peak = true;
			int i = 1;
			int n = arrXData.Length;
			// A leading run of equal Y values is skipped; if the trace then rises, index 0 counts
			// as a valley, and if it falls, the search starts by looking for a valley.
			if (1 < n)
			{
				while (i < n && arrYData[i - 1] == arrYData[i]) i++;
				if (i < n)
				{
					if (arrYData[i - 1] > arrYData[i])
						search_for_peak = false;
					else
						valleys.Add(0);
				}
			}

			int j;
			// A plateau is stepped over one point at a time, so the reported peak or valley is the
			// last point of the plateau. For Y = 1,3,3,2 the peak is index 2.
			for (; i < arrXData.Length - 1; i = j)
			{
				if (search_for_peak)
				{
					j = i + 1;
					if (arrYData[i] > arrYData[j])
					{
						peaks.Add(i);
						search_for_peak = false;
					}
				}
				else
				{
					j = i + 1;
					if (arrYData[i] < arrYData[j])
					{
						valleys.Add(i);
						search_for_peak = true;
					}
				}
			}

			// The last index is always appended as a valley, even when the trace ends on a rise,
			// so the valley list is never empty and always ends at n-1.
			valleys.Add(arrXData.Length - 1);
			arrPeakIndex = peaks.ToArray();
			arrValleyIndex = valleys.ToArray();
		}

		/// <summary>
		/// Two-pass baseline: valleys of the raw trace are treated as a new trace, whose own
		/// valleys become the baseline anchors, then segments are refined until none crosses the
		/// signal.
		/// </summary>
		public static void GenerateInHouseBaseLine(
			double[] arrDblXData, double[] arrDblYData, int nInitialCoefficient, int nProcessedChromatogramCoefficient, ref double[] arrDblBaseLine)
		{
			int[] baselineMarker;
			int[] arrDblValleyIndex = null;
			baselineMarker = null;
			int[] peakIndex = null;
			arrDblBaseLine = new double[0];

			arrDblValleyIndex = null;
			baselineMarker = null;
			peakIndex = null;

			// Get all valley points
			GetPeaksAndValleys(arrDblXData, arrDblYData, nInitialCoefficient, ref peakIndex, ref arrDblValleyIndex);

			// Process the valley points as a chromatogram to get the baseline markers
			ProcessBaselineAsChromatogram(
				arrDblXData, arrDblYData, arrDblValleyIndex, nProcessedChromatogramCoefficient, ref baselineMarker);

			// Construct flat baseline
			ConstructBaselineFromMarkers(arrDblXData, arrDblYData, baselineMarker, ref arrDblBaseLine);

		}

		/// <summary>
		/// Draws straight lines from index 0 through each marker and on to the last index. Every
		/// output point is X times slope plus intercept, so a zero width segment keeps the line of
		/// the segment before it.
		/// </summary>
		private static void ConstructBaselineFromMarkers(double[] arrXData, double[] arrYData, int[] arrBaselineMarker, ref double[] arrDblBaseLine)
		{
			int i, j;
			double lastX, lastY;
			double nextX, nextY;
			double slope, intercept;

			// Contructs a zero horizontal line for base line
			arrDblBaseLine = new double[arrXData.Length];


			// To find out the baseline points
			if (arrBaselineMarker.Length > 0 && arrXData.Length > 0)
			{
				// Set the initial base line and base marker index
				j = 0;
				lastX = arrXData[0];
				lastY = arrYData[0];
				nextX = arrXData[arrBaselineMarker[0]];
				nextY = arrYData[arrBaselineMarker[0]];
				// The first segment runs from the first sample to the first marker, even when the
				// first marker is index 0.
				slope = (nextY - lastY) / (nextX - lastX);
				intercept = lastY - slope * lastX;

				// Generate baseline
				for (i = 0; i < arrDblBaseLine.Length; i++)
				{
					// Check if the next base marker is reached, if yes, update the base line and base marker index
					if (j < arrBaselineMarker.Length && i == arrBaselineMarker[j])
					{
						// Markers must be ascending; a marker below the current index is never
						// reached and the line keeps its old slope for the rest of the trace.
						j = j + 1;
						lastX = nextX;
						lastY = nextY;
						if (j < arrBaselineMarker.Length)
						{
							nextX = arrXData[arrBaselineMarker[j]];
							nextY = arrYData[arrBaselineMarker[j]];
						}
						else
						{
							// After the last marker the line runs to the final sample.
							nextX = arrXData[arrXData.Length - 1];
							nextY = arrYData[arrXData.Length - 1];
						}

						if (nextX != lastX)
						{
							slope = (nextY - lastY) / (nextX - lastX);
							intercept = lastY - slope * lastX;
						}
					}

					// Constructs base line
					arrDblBaseLine[i] = arrXData[i] * slope + intercept;
				}
			}
		}


		/// <summary>
		/// Generate a new TIC base line
		/// </summary>
		/// <param name="arrOriginalXData"></param>
		/// <param name="arrOriginalYData"></param>
		/// <param name="arrValleyIndex"></param>
		/// <param name="nProcessedChromatogramCoefficient"></param>
		/// <param name="arrNewBaselineMarker"></param>
		private static void ProcessBaselineAsChromatogram(double[] arrOriginalXData, double[] arrOriginalYData,
			int[] arrValleyIndex, int nProcessedChromatogramCoefficient, ref int[] arrNewBaselineMarker)
		{
			int[] arrBaselineMarker;
			int i;
			int nValleyCount;
			double[] arrDblNewXData;
			double[] arrDblNewYData;
			int nNewRtMarkerIndex;
			int nValleyMarkerIndex;
			int[] arrDblNewRtMarker = null;
			arrNewBaselineMarker = new int[0];
			double dblNewTimeMarkerRt;
			double dblNewTimeMarkerY;
			arrBaselineMarker = null;
			nValleyCount = arrValleyIndex.Length;
			arrDblNewXData = new double[nValleyCount];
			arrDblNewYData = new double[nValleyCount];

			for (i = 0; i < nValleyCount; i++)
			{
				nValleyMarkerIndex = arrValleyIndex[i];

				// Out of range valley indices map to an X and Y of zero instead of throwing.
				dblNewTimeMarkerRt = nValleyMarkerIndex >= arrOriginalXData.Length || nValleyMarkerIndex < 0 ? 0.0 : arrOriginalXData[nValleyMarkerIndex];
				arrDblNewXData[i] = dblNewTimeMarkerRt;

				nNewRtMarkerIndex = arrValleyIndex[i];
				dblNewTimeMarkerY = nNewRtMarkerIndex >= arrOriginalYData.Length || nNewRtMarkerIndex < 0 ? 0.0 : arrOriginalYData[nNewRtMarkerIndex];
				arrDblNewYData[i] = dblNewTimeMarkerY;
			}

			// Process baseline as if the arr..data and last marker RT index are actually a piece of thromatogram and the the marker RT index list is the peaks list
			arrDblNewRtMarker = null;
			// The valleys of the valley curve become the candidate anchors; these are positions in
			// the valley array, not in the original trace.
			GetPeaksAndValleys(arrDblNewXData, arrDblNewYData, nProcessedChromatogramCoefficient, ref arrDblNewRtMarker, ref arrBaselineMarker);

			if ((arrDblNewXData != null)
				&& (arrDblNewXData.Length > 0)
				&& (arrBaselineMarker == null || arrBaselineMarker.Length == 0))
			{
				// If there is no point found, connect all the points
				arrBaselineMarker = new int[2] { 0, arrDblNewXData.Length - 1 };
			}
			// Reset the marker's indexes to real rt marker index indexes
			for (i = 0; i < arrBaselineMarker.Length; i++)
			{
				// Maps positions in the valley array back to indices in the original trace.
				arrBaselineMarker[i] = arrValleyIndex[arrBaselineMarker[i]];
			}

			// The first sample is kept as a marker so the leading segment is checked as well.
			if (arrBaselineMarker.Length > 0 && arrBaselineMarker[0] > 0)
			{
				arrBaselineMarker = new int[] { 0 }.Concat(arrBaselineMarker).ToArray();
			}

			arrNewBaselineMarker = arrBaselineMarker;

			// Check whether there are any intersections
			if ((arrBaselineMarker != null) && DoesBaselineIntersectEntireChromatogram(arrOriginalXData, arrOriginalYData, arrBaselineMarker))
			{
				// Manually correct the peak markers
				do
				{
					// Each pass inserts the deepest below-line point of every failing segment; the
					// loop runs until every segment passes.
					CorrectBaselineEx(arrOriginalXData, arrOriginalYData, ref arrNewBaselineMarker);
				}
				while (DoesBaselineIntersectEntireChromatogram(arrOriginalXData, arrOriginalYData, arrNewBaselineMarker));
			}
		}

		/// <summary>
		/// Checks if the baseline intersects chromatogram
		/// </summary>
		/// <param name="arrXData"></param>
		/// <param name="arrYData"></param>
		/// <param name="arrBaselineMarker"></param>
		/// <returns> True if the base line intersects chromatogram </returns>
		private static bool DoesBaselineIntersectEntireChromatogram(double[] arrXData, double[] arrYData, int[] arrBaselineMarker)
		{
			// Returns true when at least one segment between consecutive markers crosses the
			// trace; the inner check returns false on a crossing, hence the negation.
			int i, nBaselineMarkerOffset, nNewBaselineMarkerOffset, nDataLength;
			double[] arrDataY, arrDataX;
			bool bResult = false;

			for (i = 0; i < arrBaselineMarker.Length - 1; i++)
			{
				nBaselineMarkerOffset = arrBaselineMarker[i];
				double dblX, dblY, dblX_, dblY_;
				dblX_ = arrXData[nBaselineMarkerOffset];
				dblY_ = arrYData[nBaselineMarkerOffset];
				nNewBaselineMarkerOffset = arrBaselineMarker[i + 1];
				dblX = arrXData[nNewBaselineMarkerOffset];
				dblY = arrYData[nNewBaselineMarkerOffset];

				// Copy the data between 2 base line markers to 2 new buffers
				// Checks if the base line between them intersects the chromatogram.
				nDataLength = nNewBaselineMarkerOffset - nBaselineMarkerOffset + 1;
				// Segments include both endpoints, so a marker pair 10 and 14 copies five samples.
				arrDataX = new double[nDataLength];
				arrDataY = new double[nDataLength];
				Array.Copy(arrXData, nBaselineMarkerOffset, arrDataX, 0, nDataLength);
				Array.Copy(arrYData, nBaselineMarkerOffset, arrDataY, 0, nDataLength);

				if (!DoesBaselineIntersectChromatogramEx(dblX_, dblY_, dblX, dblY, arrDataX, arrDataY))
				{
					bResult = true;
					break;
				}
			}

			return bResult;
		}

		/// <summary>
		/// Checks if the baseline intersects chromatogram
		/// </summary>
		/// <param name="dblStartTime"></param>
		/// <param name="dblStartSignal"></param>
		/// <param name="dblEndTime"></param>
		/// <param name="dblEndSignal"></param>
		/// <param name="arrXData"></param>
		/// <param name="arrYData"></param>
		/// <returns>False if there is an intersection</returns>
		private static bool DoesBaselineIntersectChromatogramEx(double dblStartTime, double dblStartSignal, double dblEndTime, double dblEndSignal,
			double[] arrXData, double[] arrYData)
		{
			// Returns false when the straight line from start to end crosses the trace; start and
			// end sharing the same X count as no crossing.
			int j;
			double dblIntercept, dblSlope;
			bool result = true;

			if (dblEndTime == dblStartTime)
			{
				result = true;
			}
			else
			{
				dblSlope = (dblEndSignal - dblStartSignal) / (dblEndTime - dblStartTime);
				dblIntercept = dblStartSignal - dblSlope * dblStartTime;

				for (j = 0; j <= arrXData.Length - 2; j++)
				{
					double dblX1, dblY1, dblX2, dblY2, dblY2_;
					dblX1 = arrXData[j];
					dblY1 = arrYData[j];
					dblX2 = arrXData[j + 1];
					dblY2 = arrYData[j + 1];
					// Only the slope term is stored here; the intercept is subtracted in the next
					// residual.
					dblY2_ = dblX2 * dblSlope;


					double num_j;
					double num_j2;
					num_j = dblY1 - dblX1 * dblSlope - dblIntercept;
					num_j2 = dblY2 - dblY2_ - dblIntercept;
					// A crossing needs a change of sign of the residual between neighbours, with
					// both residuals at least 1e-6 away from zero, or a point at least 1e-6 below
					// the line, so points touching the line do not count.
					if (((Math.Sign(num_j) != Math.Sign(num_j2))
						&& (Math.Abs(num_j2) >= 0.000001)
						&& (Math.Abs(num_j) >= 0.000001))
						|| (num_j2 <= -0.000001))
					{
						result = false;
						break;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// To correct base line if there is an intersection
		/// Adding more points in the base line
		/// </summary>
		/// <param name="arrXData"></param>
		/// <param name="arrYData"></param>
		/// <param name="arrBaselineMarker"></param>
		private static void CorrectBaselineEx(double[] arrXData, double[] arrYData, ref int[] arrBaselineMarker)
		{
			// Rebuilds the marker list: each left marker is kept, and a failing segment gains one
			// extra marker at the sample lying furthest below its line.
			int nBaselineMarkerOffset;
			int nNewBaselineMarkerOffset;
			List<int> MarkerIndexlist = new List<int>();
			int j;
			double dblY1_;
			int nDataLength;
			double dblDeltaY;
			int nMin;
			int i;
			double dblX1, dblY1, dblX2, dblY2;
			double dblSlope, dblIntercept;
			double[] arrDataY;
			double[] arrDataX;
			int nNewBaseLineOffset;
			bool bIntercepted = false;
			arrDataX = null;
			arrDataY = null;

			for (i = 0; i < arrBaselineMarker.Length - 1; i++)
			{
				nDataLength = 0;

				// Between 2 base line marker points, checks whether the new marker will intersect with the chromatogram
				nBaselineMarkerOffset = arrBaselineMarker[i];
				// Here dblY2 holds the start X and dblX2 the start Y; the names are swapped but
				// the slope and intercept below use them consistently.
				dblY2 = arrXData[nBaselineMarkerOffset];
				dblX2 = arrYData[nBaselineMarkerOffset];

				nNewBaselineMarkerOffset = arrBaselineMarker[i + 1];
				dblX1 = arrXData[nNewBaselineMarkerOffset];
				dblY1 = arrYData[nNewBaselineMarkerOffset];
				nMin = nBaselineMarkerOffset;
				j = nNewBaselineMarkerOffset;
				nDataLength = j - nMin + 1;
				if (nDataLength > 0)
				{
					nNewBaseLineOffset = -1;
					arrDataX = new double[nDataLength];
					arrDataY = new double[nDataLength];
					Array.Copy(arrXData, nMin, arrDataX, 0, nDataLength);
					Array.Copy(arrYData, nMin, arrDataY, 0, nDataLength);
					MarkerIndexlist.Add(arrBaselineMarker[i]);
					if (!DoesBaselineIntersectChromatogramEx(dblY2, dblX2, dblX1, dblY1, arrDataX, arrDataY))
					{
						dblIntercept = 0;
						bIntercepted = false;
						// Add a new point on the baseline
						dblSlope = (dblY1 - dblX2) / (dblX1 - dblY2);
						dblIntercept = dblX2 - dblSlope * dblY2;
						dblDeltaY = 0.0;
						// The right endpoint is excluded because it is already a marker.
						for (int n = nMin; n < j; n++)
						{
							dblY1_ = arrYData[n] - (arrXData[n] * dblSlope + dblIntercept);
							// Only points strictly below the line qualify, and the most negative
							// residual wins. For residuals 0.5, -2, -3 the index with -3 is added.
							if (dblY1_ < 0.0 && dblY1_ < dblDeltaY)
							{
								bIntercepted = true;
								nNewBaseLineOffset = n;
								dblDeltaY = dblY1_;
							}
						}
						if (bIntercepted)
						{
							MarkerIndexlist.Add(nNewBaseLineOffset);
						}
					}
				}
			}

			// The final marker is appended once after the loop, since each iteration only adds its
			// left marker.
			MarkerIndexlist.Add(arrBaselineMarker[arrBaselineMarker.Length - 1]);
			arrBaselineMarker = MarkerIndexlist.ToArray();
		}
	}
}
