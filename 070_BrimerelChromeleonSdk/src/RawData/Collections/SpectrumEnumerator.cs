/*
 * Wraps an enumerator of raw spectra so callers step through SDK spectra, with MoveNext, Reset and
 * Dispose forwarded unchanged to the inner enumerator.
 */
using System.Collections;
using System.Collections.Generic;
using Mivotor.Torrerix.RawData;
using Brimerel.Torrerix.Sdk.Interfaces.RawData;
using Brimerel.Torrerix.Sdk.Utilities;
using ISpectrum = Brimerel.Torrerix.Sdk.Interfaces.RawData.ISpectrum;

namespace Brimerel.Torrerix.Sdk.RawData.Collections
{
    internal class SpectrumEnumerator : IEnumerator<Interfaces.RawData.ISpectrum>
    {
        private readonly IEnumerator<Mivotor.Torrerix.RawData.ISpectrum> m_Adaptee;

        public SpectrumEnumerator(IEnumerator<Mivotor.Torrerix.RawData.ISpectrum> adaptee)
        {
            m_Adaptee = adaptee;
        }

        /// <summary>
        /// Calls the wrapper conversion on each read rather than caching the converted spectrum.
        /// </summary>
        public ISpectrum Current => m_Adaptee.Current.GetSdkWrapper();
        public void Dispose() => m_Adaptee.Dispose();
        object IEnumerator.Current => Current;
        public bool MoveNext() => m_Adaptee.MoveNext();
        /// <summary>
        /// Whether Reset succeeds depends entirely on the inner enumerator.
        /// </summary>
        public void Reset() => m_Adaptee.Reset(); 
    }
}
