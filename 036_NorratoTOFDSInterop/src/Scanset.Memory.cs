/*
 * Copies a Scanset to and from native memory as a flat binary record. Serialize writes, with a
 * BinaryWriter, the header fields, peak-detector settings, six sample arrays, uncertainty flags,
 * two profile arrays and the peak identities. The IntPtr constructor reads them back in the same
 * order and with the same widths. The record carries no field names or version, so both sides must
 * change together.
 */
using System;
using System.IO;

namespace Norrato.TOFDS.Interop
{
    // The rest of Scanset: writing a scanset into (and reading it back from) a block of Size bytes of native
    // memory, as ScansetPipeline's page-file cache stores them.
    public partial class Scanset
    {
        public unsafe Scanset(IntPtr pData) : this()
        {
            // The stream length is int.MaxValue because the record's length is known only while
            // reading; the stored counts decide how far reading goes.
            using (UnmanagedMemoryStream ums = new UnmanagedMemoryStream((byte*)pData.ToPointer(), int.MaxValue))
            using (BinaryReader br = new BinaryReader(ums))
            {
                timeStamp = br.ReadDouble();
                state = br.ReadInt32();
                intensityTIC = br.ReadDouble();
                int iSamples = br.ReadInt32(), iProfiles = br.ReadInt32();
                lPos = br.ReadInt32();
                lLen = br.ReadInt32();
                profileScaled = br.ReadBoolean();
                // Reads 16 bytes, the length Guid.ToByteArray writes.
                peakRegion = new Guid(br.ReadBytes(16));
                mass = br.ReadString();
                string sPDA = br.ReadString();
                // The parameter count is an Int16, matching the short that Serialize writes.
                double[] arrParams = new double[br.ReadInt16()];
                for (int i = 0; i < arrParams.Length; i++)
                    arrParams[i] = br.ReadDouble();
                double dMass = br.ReadDouble();
                Tolerance tol = new Tolerance(br.ReadDouble(), br.ReadDouble());
                DetectorBounds bounds = new DetectorBounds(br.ReadDouble(), br.ReadDouble());
                peakDetector = new DetectionType(sPDA, arrParams, dMass, tol, bounds);
                numSamples = iSamples;
                bool bIons = br.ReadBoolean();
                // Each of the six arrays occupies iSamples doubles. The first two always take
                // their data, and the four ion arrays take it only when bIons is set. Otherwise,
                // and for a null array, the values are read and dropped so the position stays
                // right.
                MiArray<double>[] arrDoubles = { sampleValue, intensity, ionStart, ionEnd, ionPeak, ionPeakIntensity };
                for (int a = 0; a < arrDoubles.Length; a++)
                    for (int i = 0; i < iSamples; i++)
                    {
                        double d = br.ReadDouble();
                        if (arrDoubles[a] != null && (a < 2 || bIons))
                            arrDoubles[a][i] = d;
                    }
                for (int i = 0; i < iSamples; i++)
                    bUncertainty[i] = br.ReadBoolean();
                numProfiles = iProfiles;
                for (int i = 0; i < iProfiles; i++)
                    profileTimeStamp[i] = br.ReadDouble();
                for (int i = 0; i < iProfiles; i++)
                    profileIntensity[i] = br.ReadDouble();
                int iPeaks = br.ReadInt16();
                // A count of -1 restores a null peakIdentity, distinct from the empty array that 0
                // gives.
                peakIdentity = iPeaks < 0 ? null : new PeakIdentity[iPeaks];
                for (int i = 0; i < iPeaks; i++)
                    peakIdentity[i] = new PeakIdentity(br);
            }
        }

        /// <summary>Writes the scanset to pData (at most Size bytes; read back with Scanset(IntPtr)).</summary>
        public unsafe void Serialize(IntPtr pData)
        {
            int iSize = Size;
            // Capacity and length are both Size, with write-only access, so a write past Size
            // throws instead of going beyond the block.
            using (UnmanagedMemoryStream ums = new UnmanagedMemoryStream((byte*)pData.ToPointer(), iSize, iSize, FileAccess.Write))
            using (BinaryWriter bw = new BinaryWriter(ums))
            {
                // A negative count is written as 0, so no loop runs and the reader sees a usable
                // count.
                int iSamples = Math.Max(m_numSamples, 0), iProfiles = Math.Max(m_numProfiles, 0);
                bw.Write(timeStamp);
                bw.Write(state);
                bw.Write(intensityTIC);
                bw.Write(iSamples);
                bw.Write(iProfiles);
                bw.Write(lPos);
                bw.Write(lLen);
                bw.Write(profileScaled);
                bw.Write(peakRegion.ToByteArray());
                bw.Write(mass ?? string.Empty);
                bw.Write(peakDetector.PDA ?? string.Empty);
                // The count is cast to short and takes two bytes.
                bw.Write((short)(peakDetector.Params == null ? 0 : peakDetector.Params.Length));
                if (peakDetector.Params != null)
                    foreach (double d in peakDetector.Params)
                        bw.Write(d);
                bw.Write(peakDetector.Mass);
                bw.Write(peakDetector.MassTolerance.LoBound);
                bw.Write(peakDetector.MassTolerance.HiBound);
                bw.Write(peakDetector.Bounds.Start);
                bw.Write(peakDetector.Bounds.End);
                // Ion data counts only when all four ion arrays exist. If any is missing, zeros
                // fill all four slots so the record layout stays fixed.
                bool bIons = ionStart != null && ionEnd != null && ionPeak != null && ionPeakIntensity != null;
                bw.Write(bIons);
                MiArray<double>[] arrDoubles = { sampleValue, intensity, ionStart, ionEnd, ionPeak, ionPeakIntensity };
                // For example, 3 samples without ion data give 18 doubles here, 6 of them real.
                for (int a = 0; a < arrDoubles.Length; a++)
                    for (int i = 0; i < iSamples; i++)
                        bw.Write(a < 2 || bIons ? arrDoubles[a][i] : 0.0);
                for (int i = 0; i < iSamples; i++)
                    bw.Write(bUncertainty[i]);
                for (int i = 0; i < iProfiles; i++)
                    bw.Write(profileTimeStamp[i]);
                for (int i = 0; i < iProfiles; i++)
                    bw.Write(profileIntensity[i]);
                // Writing -1 marks a null array, which the reader turns back into null.
                bw.Write((short)(peakIdentity == null ? -1 : peakIdentity.Length));
                if (peakIdentity != null)
                    foreach (PeakIdentity pi in peakIdentity)
                        pi.Serialize(bw);
            }
        }
    }
}
