/*
 * SpectrumPrediction has only an empty constructor and the standard dispose pattern, whose
 * Dispose(bool) does nothing, so instances hold no state.
 */
using System;

using BrimerelFisher.PepFindAlg.ProteinDigester;

namespace AlgorithmsLayer
{
    public class SpectrumPrediction : IDisposable
    {
        #region Constructors and Destructors
        public SpectrumPrediction()
        {

        }

        protected virtual void Dispose(bool disposing)
        {
        }


        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
