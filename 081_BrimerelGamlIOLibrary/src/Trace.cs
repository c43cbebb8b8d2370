/*
 * Holds one spectral trace (its name, trace arrays of x and y data, coordinate axes, parameters,
 * technique and trace type) and converts it to and from a GSpcIO SPC object and to rendered GIF or
 * BMP images. ResolveTraceType works out the trace type from the arrays and technique and caches
 * it in _type. CopyToSpcIo calls it first and then writes the header, the z coordinates and one
 * subfile per trace array, so file saving and image rendering both go through that path.
 * CreateFromSpcIo goes the other way: it walks every subfile by moving SubFileIndex, restores the
 * index afterwards, then adds coordinates and a fixed set of SPC header parameters. The property
 * setters keep the reference members non-null, which the conversion code relies on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GSpcIOLib;

namespace Brimerel.GamlIO.Library
{
    /// <summary>
    /// A trace: trace arrays, coordinates and parameters
    /// </summary>
    public partial class Trace
    {
        private string _name;
        private TraceArrays _traceArrays;
        private Coordinates _coordinates;
        private Parameters _parameters;
        private GamlTechType _technique;
        /// <summary>
        /// Last stored or resolved trace type; every branch of ResolveTraceType overwrites it, so a
        /// value assigned through Type lasts only until the next resolve.
        /// </summary>
        private GamlTraceType _type;

        /// <summary>
        /// Constructor
        /// </summary>
        public Trace()
        {
            // Defaults give an empty trace: with no arrays, ResolveTraceType yields TraceUndefined
            // until arrays are added.
            _name = string.Empty;
            _traceArrays = new TraceArrays();
            _coordinates = new Coordinates();
            _parameters = new Parameters();
            _technique = GamlTechType.TechUnknown;
            _type = GamlTraceType.TraceUndefined;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public Trace(string name, TraceArrays traceArrays, Coordinates coordinates, Parameters parameters, GamlTechType technique, GamlTraceType type)
        {
            // A null or whitespace-only name is stored as empty, and null collections are replaced
            // by new empty ones so later code can read Count without null checks.
            _name = string.IsNullOrWhiteSpace(name) == false ? name : string.Empty;
            _traceArrays = traceArrays ?? new TraceArrays();
            _coordinates = coordinates ?? new Coordinates();
            _parameters = parameters ?? new Parameters();
            // Technique and type are stored as given, but the type is recomputed whenever Type is
            // read.
            _technique = technique;
            _type = type;
        }

        /// <summary>
        /// Name
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // Only null is rejected, so unlike the constructor this setter accepts an empty or
                // whitespace-only name.
                if (value != null)
                {
                    _name = value;
                }
            }
        }

        /// <summary>
        /// TraceArrays
        /// </summary>
        public TraceArrays TraceArrays
        {
            get
            {
                return _traceArrays;
            }
            set
            {
                // Ignoring null keeps _traceArrays non-null, which ResolveTraceType relies on when
                // it reads Count.
                if (value != null)
                {
                    _traceArrays = value;
                }
            }
        }



        /// <summary>
        /// Coordinates
        /// </summary>
        public Coordinates Coordinates
        {
            get
            {
                return _coordinates;
            }
            set
            {
                // Null is ignored so CopyToSpcIo always finds a collection, even if it is empty.
                if (value != null)
                {
                    _coordinates = value;
                }
            }
        }

        /// <summary>
        /// Parameters
        /// </summary>
        public Parameters Parameters
        {
            get
            {
                return _parameters;
            }
            set
            {
                if (value != null)
                {
                    _parameters = value;
                }
            }
        }


        /// <summary>
        /// Technique
        /// </summary>
        public GamlTechType Technique
        {
            get
            {
                return _technique;
            }
            set
            {
                _technique = value;
            }
        }

        /// <summary>
        /// The trace type
        /// </summary>
        public GamlTraceType Type
        {
            get
            {
                // Reading the type resolves it from the current arrays and technique. The getter
                // therefore also rewrites _type, and a value assigned through the setter comes
                // back only if the resolution happens to match it.
                return ResolveTraceType();
            }
            set
            {
                // The stored value is overwritten by the next read of Type or the next CopyToSpcIo
                // call.
                _type = value;
            }
        }

        /// <summary>
        /// The trace type
        /// </summary>
        public GamlTraceType ResolveTraceType()
        {
            // No trace arrays
            if (_traceArrays.Count <= 0)
            {
                // Each return also assigns _type, so the result is cached in the field as a side
                // effect.
                return _type = GamlTraceType.TraceUndefined;
            }

            // One trace array and technique is mass spectrometry
            if (_traceArrays.Count == 1 && _technique == GamlTechType.TechMs)
            {
                // A single array from mass spectrometry is treated as x-y pairs before its x order
                // is examined.
                return _type = GamlTraceType.TraceXyxy;
            }

            // Examine the trace array(s) for order of x and consistency
            bool firstTraceArray = true;
            // hasXyxy turns true as soon as any array after the first carries its own x axis,
            // while commonValueOrder records only the first array's x order.
            bool hasXyxy = false;
            GamlValueOrder commonValueOrder = GamlValueOrder.ValueUnspecified;
            // Example: three arrays where the first has even x data and the others have no XData
            // give Trace1d. If the second array had XData[0] set, the loop would stop there and
            // give TraceXyxy.
            foreach (TraceArray traceArray in _traceArrays)
            {
                if (traceArray == null)
                {
                    // A null entry reached before any x-bearing later array makes the whole trace
                    // undefined.
                    return _type = GamlTraceType.TraceUndefined;
                }
                if (firstTraceArray == false)
                {
                    // Not the first trace array - trace array has xData
                    if (traceArray.XData != null && traceArray.XData[0] != null)
                    {
                        hasXyxy = true;
                        // One later x axis is enough to decide the type, so the remaining arrays
                        // are not checked.
                        break;
                    }
                }
                else
                {
                    // First trace array. Get Xdata value order
                    if (traceArray.XData != null && traceArray.XData[0] != null)
                    {
                        // If the first array has no x data, the order stays ValueUnspecified and
                        // the trace falls through to Trace1dms.
                        commonValueOrder = traceArray.XData[0].ValueOrder;
                    }
                }

                // No longer the first trace array
                firstTraceArray = false;
            }

            // For xyxy use the relevant value
            if (hasXyxy)
            {
                return _type = GamlTraceType.TraceXyxy;
            }

            // Evenly spaced x is trace1d
            if (commonValueOrder == GamlValueOrder.ValueEven)
            {
                // Evenly spaced x in the first array means all arrays share one axis described by
                // its first and last value.
                return _type = GamlTraceType.Trace1d;
            }

            // Otherwise shared x values that are not evenly spaced
            return _type = GamlTraceType.Trace1dms;
        }

        /// <summary>
        /// Add a parameter to parameters
        /// </summary>
        public void AddParameter(Parameter parm)
        {
            if (parm != null)
            {
                // A null parameter is silently ignored; otherwise the collection's AddNew decides
                // how it is stored.
                _parameters.AddNew(parm);
            }
        }

        /// <summary>
        /// Add a parameter to parameters
        /// </summary>
        public void AddParameter(string name, string value, string group, string label, string alias)
        {
            // Unlike the other overload, the arguments go straight to Parameters.AddNew with no
            // check here.
            _parameters.AddNew(name, value, group, label, alias);
        }

        /// <summary>
        /// Get parameters list for a group
        /// </summary>
        public Parameters GetParametersByGroup(string group)
        {
           // These lookups each delegate to the Parameters collection and return its filtered
           // result; the matching rules live there.
           return _parameters.ByGroup(group);
        }

        /// <summary>
        /// Get parameters list for a name
        /// </summary>
        public Parameters GetParametersByName(string name)
        {
            return _parameters.ByName(name);
        }

        /// <summary>
        /// Get parameters list for an alias
        /// </summary>
        public Parameters GetParmsByAlias(string alias)
        {
            return _parameters.ByAlias(alias);
        }

        /// <summary>
        /// Get parameters list for which either the name or an alias match the specified string
        /// </summary>
        public Parameters GetParametersByNameOrAlias(string nameOrAlias)
        {
            return _parameters.ByNameOrAlias(nameOrAlias);
        }

        /// <summary>
        /// Get a list of all (unique) group names
        /// </summary>
        public List<string> GetParametersGroupList
        {
            get
            {
                // Returns whatever list the collection builds; this property adds no caching.
                return _parameters.GroupList;
            }
        }

        /// <summary>
        /// Save to a spc io file
        /// </summary>
        public bool SaveToSpcIoFile(string filePath)
        {
            GSpcIO gspcIo = new GSpcIO();
            // CopyToSpcIo fills the fresh object. If it returns false, nothing is written and
            // false is returned here. Exceptions it throws for mismatched counts pass through to
            // the caller.
            if (CopyToSpcIo(ref gspcIo))
            {
                gspcIo.SaveFile(filePath, -1);
                // True means the copy succeeded and SaveFile returned; the outcome of SaveFile
                // itself is not inspected.
                return true;
            }
            return false;
        }

        /// <summary>
        /// Copy or Add the trace to spc io
        /// </summary>
        public bool CopyToSpcIo(ref GSpcIO gspcIo, int xAxisDataIndex = 0, bool addKnownSpcIoLogKeys = false, bool addUnknownSpcIoLogKeys = false)
        {
            // zPoints stays null unless uneven z coordinates are supplied for multiple scans, and
            // in that case zValue stays 0 for every subfile.
            bool ret = false;
            float[] zPoints = null;
            float zValue = 0f;
            // Must provide it with an already instanciated gspc
            if (gspcIo != null)
            {
                // Declared outside the loop because its final value decides success: it reaches
                // Count only when every array was written.
                int scanNumber = 0;
                // Must have at least one trace array
                if (_traceArrays != null && _traceArrays.Count > 0)
                {
                    // Ensure that the type has been set from values
                    ResolveTraceType();

                    // Set spc file type
                    gspcIo.CreateSpc((spcFileType)_type);
                    // Set the technique type
                    gspcIo.TechniqueType = Utils.GetSpcTechTypeFromGaml(_technique);
                    // Comment (aka trace name)
                    gspcIo.Comment = _name;


                    // Do SpcIO.Logkeys - addKnownSpcIoLogKeys => Only if already known
                    //                    addUnknownSpcIoLogKeys => Also add unsed keys
                    if (addKnownSpcIoLogKeys)
                    {
                        // Log keys are written only when requested; the second flag is passed on
                        // and controls whether keys not yet known are also added.
                        AddSpcIoLogKeys(ref gspcIo, addUnknownSpcIoLogKeys);
                    }

                    // GspcIO Coordinate_2
                    if (_traceArrays.Count > 1)
                    {
                        // Without a usable first coordinate the scans get an even z spacing of 1,
                        // so each scan's z value is implied by its index.
                        if (_coordinates == null || _coordinates.Count == 0 || _coordinates[0] == null)
                        {
                            gspcIo.ZIncrementTypeDefault = spcZIncType.spcZIncTypeEven;
                            gspcIo.ZIncrement = 1.0f;          // Note: must use a valid increment
                        }
                        else
                        {
                            // Example: five trace arrays with a coordinate of four values throws
                            // here, because each scan needs exactly one z value.
                            if (_coordinates[0].NumValues != _traceArrays.Count)
                            {
                                throw new Exception(string.Format("Trace.CopyToSpcIo: The number of coordinate values: {0} does not match the number of scans: {1}", _coordinates[0].NumValues, _traceArrays.Count));
                            }
                            if (_coordinates[0].Values == null || _coordinates[0].Values.Length == 0)
                            {
                                throw new Exception("Trace.CopyToSpcIo: Failed to get coordinate values");
                            }

                            // GamlValueOrder is cast to spcZIncType by numeric value, so the two
                            // enums must keep matching values.
                            gspcIo.ZIncrementTypeDefault = (spcZIncType)_coordinates[0].ValueOrder;
                            string zLabel = _coordinates[0].Label;
                            // The label is passed by ref so the conversion can replace it; a
                            // non-blank result becomes the custom z label.
                            gspcIo.ZType = Utils.GetSpcXTypeFromGaml(_coordinates[0].Units, ref zLabel, gspcIo);      // = multiscan memory mapping
                            if (string.IsNullOrWhiteSpace(zLabel) == false)
                            {
                                gspcIo.ZCustomLabel = zLabel.Trim();
                            }
                            if (_coordinates[0].ValueOrder == GamlValueOrder.ValueEven)
                            {
                                double zFirst = _coordinates[0].FirstValue;
                                double zLast = _coordinates[0].LastValue;
                                // NumValues equals the array count checked above, which is at
                                // least 2 here, so the divisor is never zero. For example, first
                                // 10, last 50 and 5 values give an increment of 10.
                                double zDelta = (zLast - zFirst) / (_coordinates[0].NumValues - 1);
                                gspcIo.ZIncrement = (float)zDelta;
                            }
                            else
                            {
                                // Uneven z values are kept per scan and handed to AddSubFile one
                                // by one below.
                                zPoints = Utils.DoubleArrayToFloatArray(_coordinates[0].Values);
                            }
                        }
                    }

                    // scanNumber is the outer variable, so after the loop it shows how many scans
                    // were written.
                    for (scanNumber = 0; scanNumber < _traceArrays.Count; scanNumber++)
                    {
                        // Trace arrays members
                        float[] xPoints = null;
                        TraceArray traceArray = _traceArrays[scanNumber];
                        if (traceArray == null || traceArray.XData == null || traceArray.YData == null)
                        {
                            // Breaking instead of continuing leaves scanNumber below Count, which
                            // makes the return value false; subfiles already added stay in gspcIo.
                            break;
                        }

                        // YData
                        YData yData = traceArray.YData;
                        if (yData.Values == null)
                        {
                            break;
                        }

                        // Values are narrowed from double to float, the form the SPC object
                        // receives them in.
                        float[] yPoints = Utils.DoubleArrayToFloatArray(yData.Values);

                        // Only for first or XYXY get XData
                        if (scanNumber == 0 || _type == GamlTraceType.TraceXyxy)
                        {
                            // Assume only one axis dimension for the x data unless XData specifies an index
                            XData xAxisData = traceArray.XData;
                            // Missing x values for a scan that needs them end the copy in the same
                            // way as missing y data.
                            if (xAxisData[0] == null || xAxisData[0].Values == null)
                            {
                                break;
                            }

                            // XDataType only required for the first
                            if (_type == GamlTraceType.Trace1d)
                            {
                                // First - trace1d - set the x-axis data
                                double xFirst = xAxisData[0].FirstValue;
                                double xLast = xAxisData[0].LastValue;
                                // For Trace1d only the endpoints are written and xPoints stays
                                // null, so the x axis is defined by first point, last point and
                                // the y count.
                                gspcIo.FirstPoint = xFirst;
                                gspcIo.LastPoint = xLast;
                            }
                            else
                            {
                                // First forceXYXY or subsequent traces
                                // x-axis data for each scan
                                xPoints = Utils.DoubleArrayToFloatArray(xAxisData[0].Values);
                            }

                            // Axis types and labels are set once, from the first scan; later XYXY
                            // scans reuse them.
                            if (scanNumber == 0)
                            {
                                string yLabel = yData.Label;
                                // As with z, the label is passed by ref and only a non-blank
                                // result is stored as a custom label.
                                gspcIo.YType = Utils.GetSpcYTypeFromGaml(yData.Units, ref yLabel, gspcIo);
                                if (string.IsNullOrWhiteSpace(yLabel) == false)
                                {
                                    gspcIo.YCustomLabel = yLabel.Trim();
                                }

                                string xLabel = xAxisData[0].Label;
                                gspcIo.XType = Utils.GetSpcXTypeFromGaml(xAxisData[0].Units, ref xLabel, gspcIo);
                                if (string.IsNullOrWhiteSpace(xAxisData[0].Label) == false)
                                {
                                    gspcIo.XCustomLabel = xLabel.Trim();
                                }
                            }
                            // Check that x points match y points
                            if (xAxisData[0].Values.Length != yData.Values.Length)
                            {
                                // Each y value needs one x value, so the lengths must be equal
                                // even for Trace1d. Scan numbers in this message count from 1.
                                throw new Exception(string.Format("Trace.CopyToSpcIo: Different number of values: X=[{0}] != Y=[{1}] On Scan: {2}", xAxisData[0].Values.Length, yData.Values.Length, scanNumber + 1));
                            }
                        }
                        // Add the subfile values
                        if (zPoints != null)
                        {
                            // The index matches the scan, so the n-th coordinate value becomes the
                            // z of the n-th subfile.
                            zValue = zPoints[scanNumber];
                        }
                        // xPoints is null for Trace1d, and for every scan after the first unless
                        // the type is XYXY. zValue is 0 when no uneven coordinates exist.
                        gspcIo.AddSubFile(yPoints, xPoints, zValue, 0);
                    }
                }
                // Resets the current subfile to the first after writing, whether or not the copy
                // completed.
                gspcIo.SubFileIndex = 0;
                // An empty array collection also gives true here, because scanNumber stays 0 and
                // equals Count.
                if (_traceArrays != null && scanNumber == _traceArrays.Count)
                {
                    ret = true;
                }
            }
            return ret;
        }

        /// <summary>
        /// Create a trace object from a spc io file
        /// </summary>
        public static Trace CreateFromSpcIoFile(string filePath)
        {
            GSpcIO gspcIo = new GSpcIO();
            // A missing file gives null without opening anything; errors raised by OpenFile are
            // not caught.
            if (File.Exists(filePath))
            {
                gspcIo.OpenFile(filePath);
                return CreateFromSpcIo(gspcIo);
            }
            return null;
        }

        /// <summary>
        /// Create a trace object from a spc io gspcio
        /// </summary>
        public static Trace CreateFromSpcIo(GSpcIO gspcIo, string traceName = "Trace")
        {
            double[] zValues = null;
            double[] wValues = null;
            GamlUnits xUnits = GamlUnits.UnitUnknown;
            string xLabel = string.Empty;
            GamlUnits yUnits = GamlUnits.UnitUnknown;
            string yLabel = string.Empty;
            // A null object or a negative current subfile index yields null. The index is saved
            // because the extraction below moves it.
            if (gspcIo != null && gspcIo.SubFileIndex >= 0)
            {
                // Save for subsequent restoral
                int saveSubFileIndex = gspcIo.SubFileIndex;

                // The gspcio needs to contain at least one subfile
                if (gspcIo.NumSubfiles > 0)
                {
                    // Create our gaml trace object
                    Trace trace = new Trace();

                    // Name
                    if (string.IsNullOrWhiteSpace(gspcIo.Comment) == false)
                    {
                        // The SPC comment takes precedence over the supplied name. Both are
                        // trimmed, and if both are blank the name stays empty.
                        trace.Name = gspcIo.Comment.Trim();
                    }
                    else if (string.IsNullOrWhiteSpace(traceName) == false)
                    {
                        trace.Name = traceName.Trim();
                    }

                    // Determine the technique
                    string techTypeResult = string.Empty;
                    // techTypeResult receives extra text from DetermineTechnique but is not used
                    // further.
                    spcTechType spcTechType = gspcIo.DetermineTechnique(out techTypeResult);
                    trace.Technique = Utils.GetGamlTechTypeFromSpc(spcTechType);

                    // Determine trace type
                    spcFileType spcFileType = gspcIo.FileType;
                    // This mapped type is stored, but reading Type later resolves it again from
                    // the arrays built below.
                    trace.Type = Utils.GetGamlTraceTypeFromSpcFileType(spcFileType);

                    // More than one subfile
                    if (gspcIo.NumSubfiles > 1)
                    {
                        // Coordinate really only exists for multiple traces, NumSubfiles = 1 trace doesn't use coordinates
                        zValues = new double[gspcIo.NumSubfiles];
                        // w values are collected only when the plane count is at least 1 and below
                        // the subfile count; 10 subfiles with 2 planes qualify, while 0 or 10
                        // planes do not.
                        if (gspcIo.WNumPlanes > 0 && gspcIo.WNumPlanes < gspcIo.NumSubfiles)
                        {
                            wValues = new double[gspcIo.NumSubfiles];
                        }
                    }

                    // Extract the datapoints
                    for (int i = 0; i < gspcIo.NumSubfiles; i++)
                    {

                        // The trace array
                        TraceArray traceArray = new TraceArray();
                        // Selecting the subfile first makes ZStart, WPlaneValue, XPoints and
                        // YPoints below read that subfile's values.
                        gspcIo.SubFileIndex = i;

                        // z and w
                        if (zValues != null)
                        {
                            zValues[i] = gspcIo.ZStart;
                        }
                        if (wValues != null)
                        {
                            wValues[i] = gspcIo.WPlaneValue;
                        }

                        // x data - only for the first or XYXY
                        if (i == 0 || spcFileType == spcFileType.spcFileTypeXYXY)
                        {
                            // Xdata units & label
                            if (i == 0)
                            {
                                // X and Y x-axis data units
                                xUnits = Utils.GetGamlxTypeFromSpc(gspcIo.XType);
                                // Units and labels are read once, at the first subfile, and reused
                                // for every later XYXY x axis and every y axis. A blank label
                                // falls back to the unit's text.
                                xLabel = !string.IsNullOrWhiteSpace(gspcIo.XLabel) ? gspcIo.XLabel : Utils.GetUnitAsStr(xUnits);
                                yUnits = Utils.GetGamlyTypeFromSpc(gspcIo.YType);
                                yLabel = !string.IsNullOrWhiteSpace(gspcIo.YLabel) ? gspcIo.YLabel : Utils.GetUnitAsStr(yUnits);
                            }
                            AxisData xAxisData = new AxisData
                            {
                                Units = xUnits,
                                Label = xLabel
                            };

                            // Quasi-manual x-axis vs XYXY determination
                            if (spcFileType == spcFileType.spcFileTypeGeneral)
                            {
                                // Single trace, even x-axis
                                xAxisData.Precision = GamlPrec.PrecFloat64;
                                xAxisData.ValueOrder = GamlValueOrder.ValueEven;
                                // For the General type the x axis is rebuilt as evenly spaced
                                // doubles from the header's first point, last point and point
                                // count, not read from stored x points.
                                xAxisData.Values = Utils.GetXEvenDataAsDoubleList(gspcIo.FirstPoint, gspcIo.LastPoint, gspcIo.NumPoints);
                            }
                            else
                            {
                                // One or more traces, x-axis ordered or XYXY
                                xAxisData.Precision = GamlPrec.PrecFloat32;
                                // Every other file type, XYXY included, is marked ordered float32
                                // and takes the subfile's stored x points.
                                xAxisData.ValueOrder = GamlValueOrder.ValueOrdered;
                                float[] xPts = gspcIo.XPoints;
                                if (xPts != null && xPts.Length > 0)
                                {
                                    // If the file supplies no x points, Values is left unset on
                                    // this axis.
                                    xAxisData.Values = Utils.FloatArrayToDoubleArray(xPts);
                                }
                            }
                            // Later subfiles of non-XYXY files get no x data, matching the single
                            // shared axis on the write side.
                            traceArray.XData.AddNew(xAxisData);
                        }

                        // YData
                        YData yData = new YData {Units = yUnits, Label = yLabel, Values = Utils.FloatArrayToDoubleArray(gspcIo.YPoints)};
                        traceArray.YData = yData;
                        // Each subfile becomes one trace array, in subfile order.
                        trace.TraceArrays.AddNew(traceArray);
                    }

                    // Restore to pre-extraction state
                    gspcIo.SubFileIndex = saveSubFileIndex;

                    // Coordinates
                    if (zValues != null && zValues.Length > 0)
                    {
                        // zValues exists only with more than one subfile, so a single-subfile
                        // trace gets no coordinates. The z order is taken from the file's
                        // increment type.
                        AxisData coordinateAxisDataZ = new AxisData {Units = Utils.GetGamlxTypeFromSpc(gspcIo.ZType), ValueOrder = Utils.GetGamlValueOrderFromSpcZIncType(gspcIo.ZIncrementType), Precision = GamlPrec.PrecFloat32, Values = zValues};
                        coordinateAxisDataZ.Label = !string.IsNullOrWhiteSpace(gspcIo.ZLabel) ? gspcIo.ZLabel : Utils.GetUnitAsStr(coordinateAxisDataZ.Units);
                        trace.Coordinates.AddNew(coordinateAxisDataZ);
                    }
                    if (wValues != null && wValues.Length > 0)
                    {
                        // The w coordinate is always marked as ordered, whatever its plane values
                        // are.
                        AxisData coordinateAxisDataW = new AxisData {Units = Utils.GetGamlxTypeFromSpc(gspcIo.WType), ValueOrder = GamlValueOrder.ValueOrdered, Precision = GamlPrec.PrecFloat32, Values = wValues};
                        coordinateAxisDataW.Label = !string.IsNullOrWhiteSpace(gspcIo.WLabel) ? gspcIo.WLabel : Utils.GetUnitAsStr(coordinateAxisDataW.Units);
                        trace.Coordinates.AddNew(coordinateAxisDataW);
                    }

                    // Parameters - do some
                    if (gspcIo.Date != null)
                    {
                        string dateAsStr = gspcIo.Date.ToString();
                        if (string.IsNullOrWhiteSpace(dateAsStr) == false)
                        {
                            // Parameters are added as name, value, group, label, alias; these
                            // header fields use empty groups and only some have aliases.
                            trace.Parameters.AddNew("SPC_Date", dateAsStr, string.Empty, "Date", string.Empty);
                        }
                    }
                    if (string.IsNullOrWhiteSpace(gspcIo.Comment) == false)
                    {
                        trace.Parameters.AddNew("SPC_Comment", gspcIo.Comment, string.Empty, "Comment", "MiscInformation");
                    }
                    if (string.IsNullOrWhiteSpace(gspcIo.Method) == false)
                    {
                        trace.Parameters.AddNew("SPC_Method", gspcIo.Method, string.Empty, "Method", "MethodFile");
                    }
                    if (string.IsNullOrWhiteSpace(gspcIo.Resolution) == false)
                    {
                        trace.Parameters.AddNew("SPC_Resolution", gspcIo.Resolution, string.Empty, "Resolution", string.Empty);
                    }
                    if (string.IsNullOrWhiteSpace(gspcIo.Source) == false)
                    {
                        trace.Parameters.AddNew("SPC_Source", gspcIo.Source, string.Empty, "Source", "InstrumentID");
                    }
                    // These three numeric header fields are added even when they are zero.
                    trace.Parameters.AddNew("SPC_ModificationBitmask", gspcIo.ModificationBitmask.ToString(), string.Empty, "Modifications", string.Empty);
                    trace.Parameters.AddNew("SPC_NumScans", gspcIo.NumScans.ToString(), string.Empty, "Number of scans", string.Empty);
                    trace.Parameters.AddNew("SPC_PeakPoint", gspcIo.PeakPoint.ToString(), string.Empty, "Peak point", string.Empty);

                    // Spare headers
                    for (int i = 0; i < 8; i++)
                    {
                        // Each of the eight spare entries becomes a parameter, named SPC_Spare0
                        // through SPC_Spare7, with its value formatted in the invariant culture.
                        string name = string.Format("SPC_Spare{0}", i);
                        string label = string.Format("Spare {0}", i);
                        trace.Parameters.AddNew(name, gspcIo.Spare[i].ToString(System.Globalization.CultureInfo.InvariantCulture).Trim(), string.Empty, label, string.Empty);
                    }

                    // GspcIO log strings - every non-empty log line is added as a parameter
                    for (int i = 0; i < gspcIo.LogTextSize; i++)        // LogTextSize = # lines in log from header - LogBinarySize = max log length
                    {
                        string logLine;
                        // A non-positive length ends the log scan, even if LogTextSize reports
                        // more lines.
                        int logLength = gspcIo.GetLogLine(i, out logLine);
                        if (logLength <= 0)
                        {
                            break;
                        }

                        // Blank lines with positive length are skipped but keep their index, so
                        // names can have gaps, for example LogTextSize0 followed by LogTextSize2.
                        if (string.IsNullOrWhiteSpace(logLine) == false)
                        {
                            string name = string.Format("LogTextSize{0}", i);
                            string label = string.Format("LogTextSize {0}", i);
                            trace.Parameters.AddNew(name, logLine.Trim(), string.Empty, label, string.Empty);
                        }
                    }

                    // Success
                    return trace;
                }
            }
            // Null also covers a valid object that has no subfiles.
            return null;
        }

        /// <summary>
        /// Get AS_Gif image stream from a trace
        /// </summary>
        public Stream GetGif(int width, int height, uint color, GamlImageDisplayX gamlImageDisplayX = GamlImageDisplayX.DxNone, GamlImageDisplayX gamlImageLabelDisplayX = GamlImageDisplayX.DxNone, GamlImageDisplayY gamlImageDisplayY = GamlImageDisplayY.DyNone, GamlImageDisplayY gamlImageLabelDisplayY = GamlImageDisplayY.DyNone, bool showBorder = false)
        {
            // GetGif and GetBmp differ only in the format flag passed to GetImage.
            return GetImage(true, width, height, color, gamlImageDisplayX, gamlImageLabelDisplayX, gamlImageDisplayY, gamlImageLabelDisplayY, showBorder);
        }

        /// <summary>
        /// Get an SpcIO AS_Bmp image stream from a trace
        /// </summary>
        public Stream GetBmp(int width, int height, uint color, GamlImageDisplayX gamlImageDisplayX = GamlImageDisplayX.DxNone, GamlImageDisplayX gamlImageLabelDisplayX = GamlImageDisplayX.DxNone, GamlImageDisplayY gamlImageDisplayY = GamlImageDisplayY.DyNone, GamlImageDisplayY gamlImageLabelDisplayY = GamlImageDisplayY.DyNone, bool showBorder = false)
        {
            return GetImage(false, width, height, color, gamlImageDisplayX, gamlImageLabelDisplayX, gamlImageDisplayY, gamlImageLabelDisplayY, showBorder);
        }

        /// <summary>
        /// Save an SpcIO AS_Gif image stream from a trace to a file
        /// </summary>
        public void SaveGifToFile(string filePath, int width, int height, uint color, GamlImageDisplayX gamlImageDisplayX = GamlImageDisplayX.DxNone, GamlImageDisplayX gamlImageLabelDisplayX = GamlImageDisplayX.DxNone, GamlImageDisplayY gamlImageDisplayY = GamlImageDisplayY.DyNone, GamlImageDisplayY gamlImageLabelDisplayY = GamlImageDisplayY.DyNone, bool showBorder = false)
        {
            // The save wrappers likewise differ only in the format flag passed to SaveImageToFile.
            SaveImageToFile(filePath, true, width, height, color, gamlImageDisplayX, gamlImageLabelDisplayX, gamlImageDisplayY, gamlImageLabelDisplayY, showBorder);
        }

        /// <summary>
        /// Save an SpcIO AS_Bmp image stream from a trace to a file
        /// </summary>
        public void SaveBmpToFile(string filePath, int width, int height, uint color, GamlImageDisplayX gamlImageDisplayX = GamlImageDisplayX.DxNone, GamlImageDisplayX gamlImageLabelDisplayX = GamlImageDisplayX.DxNone, GamlImageDisplayY gamlImageDisplayY = GamlImageDisplayY.DyNone, GamlImageDisplayY gamlImageLabelDisplayY = GamlImageDisplayY.DyNone, bool showBorder = false)
        {
            SaveImageToFile(filePath, false, width, height, color, gamlImageDisplayX, gamlImageLabelDisplayX, gamlImageDisplayY, gamlImageLabelDisplayY, showBorder);
        }

        /// <summary>
        /// Save an SpcIO AS_Gif/AS_Bmp image stream from a trace to a file
        /// </summary>
        private void SaveImageToFile(string filePath, bool asGif, int width, int height, uint color, GamlImageDisplayX gamlImageDisplayX = GamlImageDisplayX.DxNone, GamlImageDisplayX gamlImageLabelDisplayX = GamlImageDisplayX.DxNone, GamlImageDisplayY gamlImageDisplayY = GamlImageDisplayY.DyNone, GamlImageDisplayY gamlImageLabelDisplayY = GamlImageDisplayY.DyNone, bool showBorder = false)
        {
            // Draws first, so a failed copy or an empty drawing returns null here and leaves any
            // existing file untouched.
            Stream strm = GetImage(asGif, width, height, color, gamlImageDisplayX, gamlImageLabelDisplayX, gamlImageDisplayY, gamlImageLabelDisplayY, showBorder);
            if (strm != null)
            {
                // Delete any existing file
                if (File.Exists(filePath))
                {
                    // The old file is removed before the stream is decoded, so if decoding or
                    // saving then fails, the file is gone.
                    File.Delete(filePath);
                }

                // The drawn bytes are decoded into an image and encoded again in the requested
                // format before writing.
                System.Drawing.Image img = System.Drawing.Image.FromStream(strm);
                img.Save(filePath, asGif ? System.Drawing.Imaging.ImageFormat.Gif : System.Drawing.Imaging.ImageFormat.Bmp);
            }
        }

        /// <summary>
        /// Get an SpcIO AS_Gif/AS_Bmp image stream from a trace
        /// </summary>
        private Stream GetImage(bool asGif, int width, int height, uint color, GamlImageDisplayX gamlImageDisplayX = GamlImageDisplayX.DxNone, GamlImageDisplayX gamlImageLabelDisplayX = GamlImageDisplayX.DxNone, GamlImageDisplayY gamlImageDisplayY = GamlImageDisplayY.DyNone, GamlImageDisplayY gamlImageLabelDisplayY = GamlImageDisplayY.DyNone, bool showBorder = false)
        {
            Stream strm = null;
            // A fresh GSpcIO is filled for each call, so the only change to this trace is the type
            // resolution inside CopyToSpcIo.
            GSpcIO spcIo = new GSpcIO();
            GSid.SpcGif gif = new GSid.SpcGif();
            if (CopyToSpcIo(ref spcIo))
            {
                object ms;
                // SaveBlob returns the SPC data in memory as an object, which is handed to the
                // drawer together with the line color.
                ms = spcIo.SaveBlob(-1);
                if (ms != null)
                {
                    gif.AddSpc(ms, color);
                    // The display enums are cast by numeric value, so the GAML and GSid display
                    // values must stay aligned.
                    gif.AxisDisplayX = (GSid.gsidDisplayXEnum)gamlImageDisplayX;
                    gif.AxisDisplayY = (GSid.gsidDisplayYEnum)gamlImageDisplayY;
                    gif.AxisLabelDisplayX = (GSid.gsidDisplayXEnum)gamlImageLabelDisplayX;
                    gif.AxisLabelDisplayY = (GSid.gsidDisplayYEnum)gamlImageLabelDisplayY;
                    gif.ShowBorder = showBorder;
                    gif.Width = width;
                    gif.Height = height;
                    byte[] genBytes = asGif ? gif.DrawGif() : gif.DrawBmp();
                    if (genBytes != null)
                    {
                        // Wraps the drawn bytes in a new memory stream positioned at the start;
                        // null is returned when any earlier step yields nothing.
                        strm = new MemoryStream(genBytes);
                    }
                }
            }
            return strm;
        }
    }
}
