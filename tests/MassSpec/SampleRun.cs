/*
 * Gives one test its own copy of the sample files in a new temp folder and deletes that folder on
 * Dispose. The constructor walks up from the test binaries to the folder holding Parts.sln and
 * copies every file from the sample folder there. Control, Sample and Path2 only join names to the
 * scratch folder.
 */
using System;
using System.IO;

namespace MassSpec.Tests
{
    /// <summary>A scratch copy of the sample run shipped with part 014 (params.txt, control.raw, sample.raw).</summary>
    internal sealed class SampleRun : IDisposable
    {
        public SampleRun()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "Parts.sln")))
            {
                // Trimming the trailing separator makes GetDirectoryName return the parent rather
                // than the same folder.
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            }
            Folder = Path.Combine(Path.GetTempPath(), "massspec-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            foreach (string file in Directory.GetFiles(Path.Combine(root, "014_BrimerelChromeleonEvaluationBioP", "sample")))
            {
                File.Copy(file, Path.Combine(Folder, Path.GetFileName(file)));
            }
        }

        public string Folder { get; private set; }

        public string Control
        {
            get { return Path.Combine(Folder, "control.raw"); }
        }

        public string Sample
        {
            get { return Path.Combine(Folder, "sample.raw"); }
        }

        public string Path2(string name)
        {
            return Path.Combine(Folder, name);
        }

        public void Dispose()
        {
            if (Directory.Exists(Folder))
            {
                Directory.Delete(Folder, true);
            }
        }
    }
}
