using System;
using System.Collections.Generic;

namespace Brimerel.GamlIO.Library
{
    /// <summary>
    /// One experiment: name, collect date, traces and parameters; collections are never null after
    /// construction or assignment.
    /// </summary>
    public class Experiment
    {
        private string _name;
        private Traces _traces;
        private Parameters _parameters;
        private bool _collectDateSet;

        /// <summary>
        /// Callback through which a caller is told the progress of a long operation (percent done).
        /// </summary>
        public delegate void ProgressFunction(int percentComplete);

        /// <summary>
        /// Define an empty Experiment.
        /// </summary>
        public Experiment()
        {
            _name = string.Empty;
            // default(DateTime) is a placeholder; CollectDateSet stays false so callers can tell
            // it was never given.
            CollectDate = default(DateTime);
            _traces = new Traces();
            _parameters = new Parameters();
            _collectDateSet = false;
        }

        /// <summary>
        /// Experiment constructor that takes input parameters. 
        /// </summary>
        /// <param name="traces">Set of traces for the experiment.</param>
        public Experiment(string name, DateTime collectDate, Traces traces, Parameters parameters)
        {
            _name = !string.IsNullOrWhiteSpace(name) ? name : string.Empty;
            CollectDate = collectDate;
            // Any date passed here, even default(DateTime), counts as set.
            _collectDateSet = true;
            _traces = traces ?? new Traces();
            _parameters = parameters ?? new Parameters();
        }

        public string Name
        {
            get => _name;
            set
            {
                if (value != null)
                {
                    _name = value;
                }
            }
        }

        /// <summary>
        /// Setting CollectDate does not update CollectDateSet; callers must set both.
        /// </summary>
        public DateTime CollectDate { get; set; }                

        public bool CollectDateSet
        {
            get => _collectDateSet;
            set => _collectDateSet = value;
        }

        public Traces Traces
        {
            get => _traces;
            set
            {
                if (value != null)
                {
                    _traces = value;
                }
            }
        }

        public Parameters Parameters
        {
            get => _parameters;
            set
            {
                if (value != null)
                {
                    _parameters = value;
                }
            }
        }

        public void AddTrace(Trace trace)
        {
            if (trace != null)
            {
                _traces.AddNew(trace);
            }
        }

        public void AddParameter(Parameter parm)
        {
            if (parm != null)
            {
                _parameters.AddNew(parm);
            }
        }

        /// <summary>
        /// Find an AxisData object that contains the input value in its LinkID property. Search trace X axis collection 
        /// and Trace Array X axis collection.
        /// </summary>
        /// <param name="linkID">LinkID that you want to find.</param>
        /// <returns>AxisData object or null if not found.</returns>
        public AxisData FindLinkID(string linkID)
        {
            // Iterate over every Trace object in _traces.

            foreach (Trace trace in _traces)
            {
                if (trace != null)
                {
                    // Iterate over every AxisData object in the type 2 traces Coordinates collection.

                    if (trace.Coordinates != null && trace.Coordinates.Count > 0)
                    foreach (AxisData axisData in trace.Coordinates)
                    {
                        // Perform a case insensitive compare on the linkID.

                        if (string.Compare(axisData.LinkID, linkID, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            return axisData;
                        }
                    }

                    // Iterate over every TraceArray in the type 3 traces TraceArrayList.

                    if (trace.TraceArrays != null && trace.TraceArrays.Count > 0)
                    {
                        foreach (TraceArray traceArray in trace.TraceArrays)
                        {
                            // Iterate over every AxisData object in the TraceArray XData collection.

                            foreach (AxisData axisData in traceArray.XData)
                            {
                                if (string.Compare(axisData.LinkID, linkID, StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    return axisData;
                                }
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Find an AxisData object that contains the input value in its LinkID property. Search trace X axis collection 
        /// and Trace Array X axis collection.
        /// </summary>
        /// <param name="linkID">LinkID that you want to find.</param>
        /// <param name="traceIndex">Trace index of the trace that has an AxisData object that contains the linkID.
        ///     Value is set to -1 if not found.</param>
        /// <param name="traceArrayIndex">Trace Array index of the trace array (in Type 3 traces) that has
        /// an AxisData object that contains the linkID in its XData collection.
        /// Value is set to -1 if not found.</param>
        /// <param name="axisIndex">Index of the AxisData object that contains the linkID
        /// in its Coordinates or XData collection.
        /// Value is set to -1 if not found.</param>
        public AxisData FindLinkID(string linkID, out long traceIndex, out long traceArrayIndex, out long axisIndex)
        {
            // Initialize output parameters.

            traceIndex = -1;
            traceArrayIndex = -1;
            axisIndex = -1;

            // Iterate over every Trace object in _traces.

            for (int tr = 0; tr < _traces.Count; tr++)
            {
                if (_traces[tr] != null)
                {
                    // Iterate over every AxisData object in the type 2 traces Coordinates collection.

                    if (_traces[tr].Coordinates != null && _traces[tr].Coordinates.Count > 0)
                    {
                        for (int ax = 0; ax < _traces[tr].Coordinates.Count; ax++)
                        {
                            if (_traces[tr].Coordinates[ax] != null)
                            {
                                if (
                                    string.Compare(_traces[tr].Coordinates[ax].LinkID, linkID,
                                        StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    traceIndex = tr;
                                    axisIndex = ax;
                                    return _traces[tr].Coordinates[ax];
                                }
                            }
                        }
                    }

                    // Iterate over every TraceArray in the type 3 traces TraceArrayList.

                    if (_traces[tr].TraceArrays != null && _traces[tr].TraceArrays.Count > 0)
                    {
                        for (int ta = 0; ta < _traces[tr].TraceArrays.Count; ta++)
                        {
                            if (_traces[tr].TraceArrays[ta] != null)
                            {
                                // Iterate over every AxisData object in the TraceArray XData collection.

                                if (_traces[tr].TraceArrays[ta].XData != null)
                                {
                                    for (int ax = 0; ax < _traces[tr].TraceArrays[ta].XData.Count; ax++)
                                    {
                                        if (
                                            string.Compare(_traces[tr].TraceArrays[ta].XData[ax].LinkID, linkID,
                                                StringComparison.OrdinalIgnoreCase) == 0)
                                        {
                                            traceIndex = tr;
                                            traceArrayIndex = ta;
                                            axisIndex = ax;
                                            return _traces[tr].TraceArrays[ta].XData[ax];
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return null;
        }

        public void AddParameter(string name, string value, string group, string label, string alias)
        {
            _parameters.AddNew(name, value, group, label, alias);
        }

        public Parameters GetParametersByGroup(string group)
        {
            return _parameters.ByGroup(group);
        }
        
        
        public Parameters GetParametersByName(string name)
        {
            return _parameters.ByName(name);
        }
        
        
        public Parameters GetParmsByAlias(string alias)
        {
            return _parameters.ByAlias(alias);
        }
        
        
        public Parameters GetParametersByNameOrAlias(string nameOrAlias)
        {
            return _parameters.ByNameOrAlias(nameOrAlias);
        }

        public List<string> GetParametersGroupList => _parameters.GroupList;
    }
}
