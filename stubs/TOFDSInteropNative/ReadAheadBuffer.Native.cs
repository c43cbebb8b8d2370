// Stand-in for the native (C++) half of part 036's ReadAheadBuffer, compiled into Norrato.TOFDS.Interop as
// the other half of the partial class. It reads scansets of a TOF raw data file with the managed readers of
// the first half (ReadSSHeader, ReadSpectrum, ReadProfile, ReadTICDataPoint). A scanset record is:
//   uint32 block id ("SD03" = 12-byte samples, "SD04" = 16-byte samples, any other = 8-byte samples),
//   SSHeader (uint32 fraction of a second in 2^-32, uint32 seconds since 1970, uint32 samples, uint32 profiles),
//   the samples, then the profiles (12 bytes each).
// ReadScanset is called after the caller has read the block id; the ion-trace and bucket readers read it themselves.
using System;
using System.Runtime.InteropServices;

namespace Norrato.TOFDS.Interop
{
    [StructLayout(LayoutKind.Sequential)]
    internal struct SSHeader
    {
        public uint uiFraction;
        public uint uiSeconds;
        public uint uiNumSamples;
        public uint uiNumProfiles;
    }

    /// <summary>Globals of the native half: xx = power, iw = count of buffers opened.</summary>
    internal static class Module1
    {
        public static int iw;

        public static double xx(double dBase, int iExponent)
        {
            return Math.Pow(dBase, iExponent);
        }
    }

    public partial class ReadAheadBuffer
    {
        /// <summary>Reads the scanset at lIndex (the current position when negative), whose block id the caller read.</summary>
        public unsafe Scanset ReadScanset(long lIndex, uint uiBlockId, double dStartTime, uint storedMassFactor)
        {
            Scanset ss = new Scanset();
            lock (objLock)
            {
                if (fileReader == null)
                    return null;
                if (lIndex >= 0)
                    setPosition(lIndex);
                long lStart = getPosition();
                SSHeader header;
                double dTime = 0;
                ReadSSHeader(&header, ref dTime);
                ss.timeStamp = dTime * TimeSpan.TicksPerMinute;
                ss.numSamples = (int)header.uiNumSamples;
                if (header.uiNumSamples > 0)
                    ReadSpectrum(uiBlockId, header.uiNumSamples, storedMassFactor, ref ss.intensityTIC, ss.sampleValue.PtrBegin, ss.intensity.PtrBegin, ss.bUncertainty.PtrBegin);
                m_iBufferPos += (int)(header.uiNumSamples * SampleSize(uiBlockId));
                ss.numProfiles = (int)header.uiNumProfiles;
                if (header.uiNumProfiles > 0)
                {
                    using (MiArray<uint> profile = new MiArray<uint>(header.uiNumProfiles))
                    {
                        ReadProfile(uiBlockId, header.uiNumProfiles, dStartTime, ss.profileTimeStamp.PtrBegin, profile.PtrBegin);
                        for (int i = 0; i < profile.Length; i++)
                            ss.profileIntensity[i] = profile[i];
                    }
                    m_iBufferPos += (int)header.uiNumProfiles * 12;
                }
                ss.lPos = (int)lStart;
                ss.lLen = (int)(getPosition() - lStart);
            }
            return ss;
        }

        private uint SampleSize(uint uiBlockId)
        {
            return uiBlockId == 0x34304453u ? 16u : uiBlockId == 0x33304453u ? 12u : 8u;
        }

        /// <summary>Skips the samples of a block, keeping the raw (stored) mass and the intensity of each.</summary>
        private void ReadRawSamples(uint uiBlockId, uint numSamples, uint[] arrMass, double[] arrIntensity)
        {
            uint uiSize = SampleSize(uiBlockId);
            PrepareRead((int)(numSamples * uiSize));
            for (uint i = 0; i < numSamples; i++)
            {
                int iPos = m_iBufferPos + (int)(i * uiSize);
                arrMass[i] = BitConverter.ToUInt32(m_pBuffer, iPos);
                arrIntensity[i] = uiSize == 16 ? BitConverter.ToDouble(m_pBuffer, iPos + 4) : BitConverter.ToUInt32(m_pBuffer, iPos + 4);
            }
            m_iBufferPos += (int)(numSamples * uiSize);
        }

        /// <summary>
        /// Reads up to iScans scansets from the current position and sums, per scan, the intensity of the samples whose
        /// stored mass lies in [arrMassLo[m], arrMassHi[m]] into arrIons[m * iScans + scan]; returns the scans read.
        /// </summary>
        private unsafe int IntExtractIonTrace(uint[] arrMassLo, uint[] arrMassHi, uint uiNumMasses, int iScans, double[] arrIons, double[] arrTime, uint[] arrState, ref double maxIon, ExtractIonTraceCallback callback)
        {
            int iScan = 0;
            for (; iScan < iScans && getPosition() + 20 <= m_llFileSize; iScan++)
            {
                uint uiBlockId = IntReadUInt32();
                SSHeader header;
                double dTime = 0;
                ReadSSHeader(&header, ref dTime);
                uint[] arrMass = new uint[header.uiNumSamples];
                double[] arrIntensity = new double[header.uiNumSamples];
                ReadRawSamples(uiBlockId, header.uiNumSamples, arrMass, arrIntensity);
                PrepareRead((int)header.uiNumProfiles * 12);
                m_iBufferPos += (int)header.uiNumProfiles * 12;
                arrTime[iScan] = dTime;
                arrState[iScan] = 0;
                for (uint m = 0; m < uiNumMasses; m++)
                {
                    double dSum = 0;
                    for (int i = 0; i < arrMass.Length; i++)
                        if (arrMass[i] >= arrMassLo[m] && arrMass[i] <= arrMassHi[m])
                            dSum += arrIntensity[i];
                    arrIons[m * iScans + iScan] = dSum;
                    if (dSum > maxIon)
                        maxIon = dSum;
                }
                if (callback != null)
                    callback(iScan, (iScan + 1) * 100 / iScans);
            }
            return iScan;
        }

        /// <summary>
        /// Reads iNumScans scansets from the current position and sums their intensity into numBuckets equal mass
        /// buckets between uiMassLo and uiMassHigh (stored mass units).
        /// </summary>
        private unsafe void IntBucketScansets(uint uiMassLo, uint uiMassHigh, uint numBuckets, int iNumScans, ref double[] arrRet)
        {
            arrRet = new double[numBuckets];
            if (numBuckets == 0 || uiMassHigh <= uiMassLo)
                return;
            double dWidth = (double)(uiMassHigh - uiMassLo) / numBuckets;
            for (int iScan = 0; iScan < iNumScans && getPosition() + 20 <= m_llFileSize; iScan++)
            {
                uint uiBlockId = IntReadUInt32();
                SSHeader header;
                double dTime = 0;
                ReadSSHeader(&header, ref dTime);
                uint[] arrMass = new uint[header.uiNumSamples];
                double[] arrIntensity = new double[header.uiNumSamples];
                ReadRawSamples(uiBlockId, header.uiNumSamples, arrMass, arrIntensity);
                PrepareRead((int)header.uiNumProfiles * 12);
                m_iBufferPos += (int)header.uiNumProfiles * 12;
                for (int i = 0; i < arrMass.Length; i++)
                    if (arrMass[i] >= uiMassLo && arrMass[i] < uiMassHigh)
                        arrRet[(int)Math.Min(numBuckets - 1, (arrMass[i] - uiMassLo) / dWidth)] += arrIntensity[i];
            }
        }
    }
}
