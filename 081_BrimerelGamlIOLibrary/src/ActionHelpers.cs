/*
 * Holds the per-trace data of a GAML model and writes it out through the GSpcIO library.
 * TraceArray keeps X axis data, Y data and peak tables together. CopyToSpcIo fills a GSpcIO object
 * from one chosen X axis and the Y values. SaveToSpcIoFile builds a new GSpcIO, fills it through
 * CopyToSpcIo and writes it to disk. TraceArrays and Traces are list wrappers: their indexers
 * return null for an out-of-range index, RemoveAt ignores one, and AddNew ignores a null item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimerel.GamlIO.Library.Model;

namespace Brimerel.GamlIO.Library
{
    public class TraceArray
    {
        /// <summary>
        /// Starts with empty X, Y and peak table objects, so the members are not null until a
        /// caller replaces them.
        /// </summary>
        public TraceArray()
        {
            XData = new XData();
            YData = new YData();
            PeakTables = new PeakTables();
        }

        /// <summary>
        /// Keeps the given objects as they are, so any of them may be null here.
        /// </summary>
        public TraceArray(XData xData, YData yData, PeakTables peakTable)
        {
            XData = xData;
            YData = yData;
            PeakTables = peakTable;
        }

        // Access to members...
        public XData XData { get; set; }
        public YData YData { get; set; }
        public PeakTables PeakTables { get; set; }

        // Saving...
        public bool SaveToSpcIoFile(string filePath, Trace trace, int xAxisDataIndex = 0)
        {
            // Create a new GSpcIO object, set its properties and save to disk...
            GSpcIOLib.GSpcIO spcIo = new GSpcIOLib.GSpcIO();

            // The file is written when the copy returns true, or when both axes have data and the
            // copy used the evenly spaced layout.
            if (CopyToSpcIo(ref spcIo, trace, xAxisDataIndex) || (XData != null && XData.Count > 0 && YData != null && YData.NumValues > 0))
            {
                // Save to disk...       
                ((GSpcIOLib.IGSpcIO)spcIo).SaveFile(filePath, -1);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true only when the explicit X array path runs. It returns false when gspcIo is
        /// null or when the evenly spaced (YY) layout is used. The gspcIo object must be ready for
        /// CreateSpc, which resets its layout before any property below is set.
        /// </summary>
        public bool CopyToSpcIo(ref GSpcIOLib.GSpcIO gspcIo, Trace trace, int xAxisDataIndex = 0)
        {
            bool savedWithOutputFloatsToPrecision = false;

            // Set GSpcIOData data based data...
            if (gspcIo != null)
            {
                if (XData != null && XData.Count > 0 && YData != null && YData.NumValues > 0)
                {
                    if (xAxisDataIndex >= 0 && XData.Count > 0 && xAxisDataIndex <= XData.Count)
                    {
                        // The X axis picked by xAxisDataIndex supplies the X labels, units and
                        // values for the whole output; any other X axes are not written.
                        AxisData axisData = XData[xAxisDataIndex];
                        if (axisData != null)
                        {
                            // Converts the GAML trace type to the SPC file type by numeric cast,
                            // so both enums must share their values.
                            GSpcIOLib.spcFileType spcFileFormat = (GSpcIOLib.spcFileType)trace.Type;
                            gspcIo.CreateSpc(spcFileFormat);

                            // Set the technique...
                            gspcIo.TechniqueType = Utils.GetSpcTechTypeFromGaml(trace.Technique);

                            // Set Y axis...
                            string gspcIoCustomLabel = YData.Label;
                            // The helper may rewrite gspcIoCustomLabel through ref. A custom label
                            // is stored only when it is not empty and differs from the standard
                            // label GSpcIO reports for the chosen type.
                            gspcIo.YType = Utils.GetSpcYTypeFromGaml(YData.Units, ref gspcIoCustomLabel, gspcIo);
                            if (!string.IsNullOrEmpty(gspcIoCustomLabel))
                            {
                                if (gspcIo.YLabel != gspcIoCustomLabel)
                                    gspcIo.YCustomLabel = gspcIoCustomLabel;
                            }

                            // Set X axis...
                            gspcIoCustomLabel = axisData.Label;
                            var xType = Utils.GetSpcXTypeFromGaml(axisData.Units, ref gspcIoCustomLabel, gspcIo);
                            gspcIo.XType = xType;

                            if (!string.IsNullOrEmpty(gspcIoCustomLabel))
                            {
                                if (gspcIo.XLabel != gspcIoCustomLabel)
                                    gspcIo.XCustomLabel = gspcIoCustomLabel;
                            }

                            // In the YY layout only the Y values are stored, and X is rebuilt from
                            // its end points. For example, X values 400, 401 … 4000 store
                            // FirstPoint 400 and LastPoint 4000.
                            if (gspcIo.FileType == GSpcIOLib.spcFileType.ftSPCData_SingleFile_YY)
                            {
                                gspcIo.FirstPoint = axisData.Values[0];
                                gspcIo.LastPoint = axisData.Values[axisData.NumValues - 1];
                                ((GSpcIOLib.IGSpcIO)gspcIo).AddSubFile(Utils.DoubleArrayToFloatArray(YData.Values), null, 0.0F, 0.0F);
                            }
                            else
                            {
                                // Ensure the output format is floats - this is incase single or ext format...
                                axisData.Precision = GamlPrec.PrecFloat32;

                                ((GSpcIOLib.IGSpcIO)gspcIo).AddSubFile(Utils.DoubleArrayToFloatArray(YData.Values), Utils.DoubleArrayToFloatArray(axisData.Values), 0.0F, 0.0F);
                                // Here the X values are passed explicitly as floats. The axis
                                // precision is forced to Float32 beforehand so it matches what was
                                // written.
                                savedWithOutputFloatsToPrecision = true;
                            }
                        }
                        else
                            throw new Exception(string.Format("TraceArray.CopyToSpcIo: Failed to get AxisData for xAxisDataIndex parameter: {0}", xAxisDataIndex));
                    }
                    else
                        throw new ArgumentException(string.Format("TraceArray.CopyToSpcIo: Invalid xAxisDataIndex parameter: {0}. The XData.Count: {1}", xAxisDataIndex, XData.Count));
                }
                else
                {
                    if (XData != null && XData.Count > 0)
                        throw new Exception("TraceArray.CopyToSpcIo: The XData object is null or count is 0");
                    if (YData != null && YData.NumValues > 0)
                        throw new Exception("TraceArray.CopyToSpcIo: The YData object is null or count is 0");
                }
            }

            return savedWithOutputFloatsToPrecision;
        }
    }

    /// <summary>
    /// Each item is a TraceArray. The indexer and RemoveAt check bounds rather than throwing.
    /// </summary>
    public class TraceArrays : IEnumerable<TraceArray>
    {
        /// <summary>
        /// Read-only reference, so the list instance is never replaced; Clear and RemoveAt change
        /// it in place.
        /// </summary>
        readonly List<TraceArray> _traceArrays = new List<TraceArray>();
        public IEnumerator<TraceArray> GetEnumerator()
        {
            return _traceArrays.GetEnumerator();
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public long Count
        {
            get { return _traceArrays.Count; }
        }

        /// <summary>
        /// Returns the added item so the caller can fill its data afterwards.
        /// </summary>
        public TraceArray AddNew()
        {
            TraceArray newItem = new TraceArray();
            _traceArrays.Add(newItem);
            return newItem;
        }
        /// <summary>
        /// A null argument is ignored, so Count does not change.
        /// </summary>
        public void AddNew(TraceArray traceArray)
        {
            if (traceArray != null)
                _traceArrays.Add(traceArray);
        }
        public TraceArray AddNew(XData xData, YData yData, PeakTables peakTable)
        {
            TraceArray newItem = new TraceArray(xData, yData, peakTable);
            _traceArrays.Add(newItem);
            return newItem;
        }

        public TraceArray this[int index]
        {
            get
            {
                // An out-of-range index, including any index into an empty list, returns null
                // instead of throwing.
                return index >= 0 && _traceArrays.Count > 0 && index < _traceArrays.Count ? _traceArrays[index] : null;
            }
        }

        /// <summary>
        /// Invalid indexes are ignored silently.
        /// </summary>
        public void RemoveAt(int index)
        {
            if (index >= 0 && _traceArrays.Count > 0 && index < _traceArrays.Count)
                _traceArrays.RemoveAt(index);
        }

        public void Clear()
        {
            _traceArrays.Clear();
        }
    }

    /// <summary>
    /// Holds Trace objects, with the same rules as TraceArrays: a null add is ignored and bad
    /// indexes never throw.
    /// </summary>
    public class Traces : IEnumerable<Trace>
    {
        readonly List<Trace> _traces = new List<Trace>();
        public IEnumerator<Trace> GetEnumerator()
        {
            return _traces.GetEnumerator();
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public long Count { get { return _traces.Count; } }

        public Trace AddNew()
        {
            Trace newItem = new Trace();
            _traces.Add(newItem);
            return newItem;
        }
        public void AddNew(Trace trace)
        {
            if (trace != null)
                _traces.Add(trace);
        }
        /// <summary>
        /// Builds the Trace from the given parts, adds it, and returns it to the caller.
        /// </summary>
        public Trace AddNew(string name, TraceArrays traceArrays, Coordinates coordinates, Parameters parameters, GamlTechType technique, GamlTraceType type)
        {
            Trace newItem = new Trace(name, traceArrays, coordinates, parameters, technique, type);
            _traces.Add(newItem);
            return newItem;
        }

        public Trace this[int index]
        {
            get
            {
                // Returns null for a negative index or one at or past Count.
                return index >= 0 && _traces.Count > 0 && index < _traces.Count ? _traces[index] : null;
            }
        }

        public void RemoveAt(int index)
        {
            if (index >= 0 && _traces.Count > 0 && index < _traces.Count)
                _traces.RemoveAt(index);
        }

        public void Clear()
        {
            _traces.Clear();
        }
    }
}
