/*
 * Holds the ordered list of experiments in a document and lets callers enumerate, add and remove
 * them. Lookups and removals outside the range return null or do nothing instead of throwing, and
 * a null experiment passed in is not added.
 */
using System.Collections.Generic;
using System.Collections;

namespace Brimerel.GamlIO.Library
{
    public class Experiments : IEnumerable<Experiment>
    {
        private readonly List<Experiment> _experiments = new List<Experiment>();

        public IEnumerator<Experiment> GetEnumerator()
        {
            return _experiments.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public long Count => _experiments.Count;

        public Experiment AddNew()
        {
            Experiment experiment = new Experiment();
            _experiments.Add(experiment);

            return experiment;
        }

        public void AddNew(Experiment experiment)
        {
            if (experiment != null)
            {
                _experiments.Add(experiment);
            }
        }

        /// <summary>
        /// Builds the experiment through its parameter constructor, which marks CollectDateSet true
        /// and turns a blank label into an empty name.
        /// </summary>
        public Experiment AddNew(string label, System.DateTime collectDate, Traces traces, Parameters parameters)
        {
            Experiment experiment = new Experiment(label, collectDate, traces, parameters);
            _experiments.Add(experiment);

            return experiment;
        }

        public Experiment this[int index]
        {
            get
            {
                // Index -1, or Count and above, yields null.
                if (index >= 0 && _experiments.Count > 0 && index < _experiments.Count)
                {
                    return _experiments[index];
                }
                else
                {
                    return null;
                }
            }
        }

        public void RemoveAt(int index)
        {
            if (index >= 0 && _experiments.Count > 0 && index < _experiments.Count)
            {
                _experiments.RemoveAt(index);
            }
        }

        public void Clear()
        {
            _experiments.Clear();
        }
    }
}
