// Stand-in for the data-system toolkit's Chrom object: the trace data of a channel of the project store, a 2D
// chromatogram (<Trace>) or a 3D PDA/MS channel (<Spectra>: one spectrum per time point), cut to the ranges asked.
using System;
using System.Linq;
using System.Xml.Linq;

namespace MillenniumToolkit
{
    public class Chrom
    {
        private const float Tolerance = 1e-4f;

        public Ids Ids { get; } = new Ids();

        private XElement Channel
        {
            get
            {
                if (Ids.Count == 0)
                {
                    throw ToolkitStore.Error(512, "No channel id");
                }
                return ToolkitStore.Record("Channel", Ids.First());
            }
        }

        private XElement Data(string kind)
        {
            XElement data = Channel.Element(kind);
            if (data == null)
            {
                throw ToolkitStore.Error(562, "The channel holds no " + kind);
            }
            return data;
        }

        private static float[] Times(XElement data, int count)
        {
            float start = (float)data.Attribute("Start");
            float end = (float)data.Attribute("End");
            return Enumerable.Range(0, count).Select(i => count == 1 ? start : start + i * (end - start) / (count - 1)).ToArray();
        }

        private static int[] Within(float[] values, float low, float high)
        {
            return Enumerable.Range(0, values.Length).Where(i => values[i] >= low - Tolerance && values[i] <= high + Tolerance).ToArray();
        }

        private static int Nearest(float[] values, float value)
        {
            return Enumerable.Range(0, values.Length).OrderBy(i => Math.Abs(values[i] - value)).First();
        }

        private float[][] Rows(out float[] times, out float[] z)
        {
            XElement spectra = Data("Spectra");
            float[][] rows = spectra.Elements("Row").Select(r => ToolkitStore.Numbers(r.Value)).ToArray();
            times = Times(spectra, rows.Length);
            z = ToolkitStore.Numbers((string)spectra.Attribute("Wavelengths"));
            return rows;
        }

        /// <summary>Time from, time to, and (3D channels) the first and last wavelength or mass; 0 for a 2D channel.</summary>
        public float[] Ranges
        {
            get
            {
                XElement trace = Channel.Element("Trace");
                if (trace != null)
                {
                    return new[] { (float)trace.Attribute("Start"), (float)trace.Attribute("End"), 0f, 0f };
                }
                float[] times, z;
                Rows(out times, out z);
                return new[] { times.First(), times.Last(), z.First(), z.Last() };
            }
        }

        /// <summary>Whether the channel has time-resolved spectra (3D data).</summary>
        public bool OutputTimeData
        {
            get { return Channel.Element("Spectra") != null; }
        }

        /// <summary>A 2D chromatogram between two times: { times, values }.</summary>
        public object[] GetChrom(float startTime, float endTime)
        {
            XElement trace = Data("Trace");
            float[] values = ToolkitStore.Numbers(trace.Value);
            float[] times = Times(trace, values.Length);
            int[] kept = Within(times, startTime, endTime);
            return new object[] { kept.Select(i => times[i]).ToArray(), kept.Select(i => values[i]).ToArray() };
        }

        /// <summary>The chromatogram at one wavelength (or mass) of a 3D channel: { times, values }.</summary>
        public object[] Get3DChrom(float startTime, float endTime, float zValue)
        {
            float[] times, z;
            float[][] rows = Rows(out times, out z);
            int column = Nearest(z, zValue);
            int[] kept = Within(times, startTime, endTime);
            return new object[] { kept.Select(i => times[i]).ToArray(), kept.Select(i => rows[i][column]).ToArray() };
        }

        /// <summary>A block of 3D data: { times, values[time, z], z }.</summary>
        public object[] Get3D(float startTime, float endTime, float startZ, float endZ)
        {
            float[] times, z;
            float[][] rows = Rows(out times, out z);
            int[] keptTimes = Within(times, startTime, endTime);
            int[] keptZ = Within(z, startZ, endZ);
            var values = new float[keptTimes.Length, keptZ.Length];
            for (int i = 0; i < keptTimes.Length; i++)
            {
                for (int j = 0; j < keptZ.Length; j++)
                {
                    values[i, j] = rows[keptTimes[i]][keptZ[j]];
                }
            }
            return new object[] { keptTimes.Select(i => times[i]).ToArray(), values, keptZ.Select(j => z[j]).ToArray() };
        }

        /// <summary>The spectrum nearest to a time, between two wavelengths (or masses): { z, values }.</summary>
        public object[] GetSpectra(float startZ, float endZ, float time)
        {
            float[] times, z;
            float[][] rows = Rows(out times, out z);
            float[] row = rows[Nearest(times, time)];
            int[] kept = Within(z, startZ, endZ);
            return new object[] { kept.Select(j => z[j]).ToArray(), kept.Select(j => row[j]).ToArray() };
        }
    }
}
