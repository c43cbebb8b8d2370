// Stand-in for the data-system toolkit's Archive (database export and deletion) and AlterSample (an injection's
// audit trail): the archive writes the collected records of the project store to its file as XML; deleting
// removes records from the store file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace MillenniumToolkit
{
    public class Archive
    {
        private static readonly string[] MethodKinds = { "ProcessingMethod", "ReportMethod", "MethodSet", "SampleSetMethod", "InstrumentMethod" };

        private readonly List<XElement> _objects = new List<XElement>();
        private bool _open;

        public string Filename { get; set; }

        public Ids Ids { get; set; } = new Ids();

        public void Open(mtkArcAccess access)
        {
            if (string.IsNullOrEmpty(Filename) || !Directory.Exists(Path.GetDirectoryName(Path.GetFullPath(Filename))))
            {
                throw ToolkitStore.Error(578, "Cannot open the archive " + Filename);
            }
            _open = true;
        }

        public void Collect(mtkArchiveType type)
        {
            foreach (int id in Ids)
            {
                _objects.AddRange(Find(type, id));
            }
        }

        public void CollectResultSet(int resultSetId)
        {
            _objects.AddRange(Find(mtkArchiveType.mtkResultSetArcType, resultSetId));
        }

        public void CollectSampleSet(int sampleSetId)
        {
            _objects.AddRange(Find(mtkArchiveType.mtkSampleSetArcType, sampleSetId));
        }

        public void WriteObjects()
        {
            if (!_open)
            {
                throw ToolkitStore.Error(578, "The archive is not open");
            }
            new XElement("Archive",
                new XAttribute("Database", (string)ToolkitStore.Database.Attribute("Name")),
                new XAttribute("Project", (string)ToolkitStore.Project.Attribute("Name")),
                new XAttribute("Written", DateTime.Now.ToString("s")),
                _objects.Select(o => new XElement(o))).Save(Filename);
        }

        public void Close()
        {
            _open = false;
        }

        public void Clear()
        {
            _objects.Clear();
        }

        /// <summary>Removes the records of Ids from the project store.</summary>
        public void DeleteObjectsFromDatabase(mtkArchiveType type)
        {
            List<XElement> records = Ids.SelectMany(id => Find(type, id)).ToList();
            records.ForEach(r => r.Remove());
            ToolkitStore.Save();
        }

        private static IEnumerable<XElement> Find(mtkArchiveType type, int id)
        {
            switch (type)
            {
                case mtkArchiveType.mtkInjectionArcType:
                    return new[] { ToolkitStore.Record("Injection", id) };
                case mtkArchiveType.mtkSampleSetArcType:
                    return new[] { ToolkitStore.Record("SampleSet", id) };
                case mtkArchiveType.mtkResultArcType:
                    return new[] { ToolkitStore.Record("Result", id) };
                case mtkArchiveType.mtkMethodArcType:
                    XElement method = MethodKinds.SelectMany(ToolkitStore.Records).FirstOrDefault(m => ToolkitStore.Id(m) == id);
                    if (method == null)
                    {
                        throw ToolkitStore.Error(522, "No method with ID " + id);
                    }
                    return new[] { method };
                case mtkArchiveType.mtkResultSetArcType:
                    List<XElement> results = ToolkitStore.Records("Result")
                        .Where(r => { object set; return ToolkitStore.TryField(r, "ResultSetId", out set) && Convert.ToInt32(set) == id; }).ToList();
                    if (results.Count == 0)
                    {
                        throw ToolkitStore.Error(522, "No result set with ID " + id);
                    }
                    return results;
                default:
                    throw ToolkitStore.Error(577, "Unknown archive type");
            }
        }
    }

    public class AlterSample : ToolkitRecord
    {
        public int ID { get; set; }

        public void Fetch()
        {
            XElement injection = ToolkitStore.Records("Injection").FirstOrDefault(i => ToolkitStore.Id(i) == ID);
            if (injection == null)
            {
                throw ToolkitStore.Error(1085, "No injection with ID " + ID);
            }
            Bind(injection.Element("AlterSample") ?? new XElement("AlterSample"));
        }

        public string RevisionComment
        {
            get { return (string)Optional("RevisionComment"); }
        }

        public object RevisionHistory
        {
            get { return Revisions; }
        }
    }
}
