/*
 * Runs the detector assembly's entry point in-process on a fresh SampleRun, as the command line
 * would, and checks both outcomes: feature lines in results.pmf with no errors.txt, or the
 * exception name in errors.txt with no results.pmf once params.txt is deleted.
 */
using System.IO;
using System.Linq;
using Brimerel.Chromeleon.Evaluation.BioPharmaFinder;
using Xunit;

namespace MassSpec.Tests
{
    /// <summary>Part 014: the program run as "&lt;folder&gt; &lt;raw1&gt; &lt;raw2&gt;".</summary>
    public class EvaluationProgramTests
    {
        private static void Run(params string[] args)
        {
            // Invoke takes Main's arguments as an object array, so args is wrapped to arrive as
            // its single string[] parameter.
            typeof(BpfNewPeakDetector).Assembly.EntryPoint.Invoke(null, new object[] { args });
        }

        [Fact]
        public void DetectsTheComponentsOfBothRunsIntoResultsPmf()
        {
            using (var run = new SampleRun())
            {
                Run(run.Folder, run.Control, run.Sample);

                Assert.False(File.Exists(run.Path2("errors.txt")));
                string[] features = File.ReadAllLines(run.Path2("results.pmf")).Where(l => l.StartsWith("feature")).ToArray();
                // Three components in the control, one more in the sample: four pairs.
                Assert.Equal(8, features.Length);
            }
        }

        [Fact]
        public void WritesTheErrorIntoErrorsTxtWhenTheParameterFileIsMissing()
        {
            using (var run = new SampleRun())
            {
                File.Delete(run.Path2("params.txt"));

                Run(run.Folder, run.Control, run.Sample);

                Assert.Contains("FileNotFoundException", File.ReadAllText(run.Path2("errors.txt")));
                Assert.False(File.Exists(run.Path2("results.pmf")));
            }
        }
    }
}
