/*
 * Reads a tab-separated Comet results file into identification objects, groups the target hits
 * into protein sequence entries, fills those entries from a FASTA file and then places each
 * peptide inside its protein. ReadCometResults drives the whole path and needs Filename set first;
 * ListModifications, if assigned, lets both modification parsers turn masses into names. Each read
 * replaces the identification list, the sequence list and the FASTA name. The steps run in a fixed
 * order: parse rows, sort by IdNumber, build entries and fixed modifications, fill sequences, copy
 * protein numbers to hits, compute peptide positions, then sort decoys to the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace AlgorithmsLayer
{
    public class SearchEngineResults : IDisposable
    {
        #region Members
        private List<ExternalIdentification> _listIdentifications;
        /// <summary>
        /// Not created by the constructor, so it stays null until assigned; both parsers skip the
        /// name lookup while it is null and fall back to the numeric mass.
        /// </summary>
        private List<Modification> _listModifications;
        private List<SequenceEntry> _listSequences;
        /// <summary>
        /// Taken from the CometVersion line of the results file, and reduced to a bare file name
        /// when the full path does not exist.
        /// </summary>
        private string _fastaname;
        private string _filename;
        #endregion


        #region Constructors and Destructors
        /// <summary>
        /// Leaves the modification list null; every other list and string starts empty.
        /// </summary>
        public SearchEngineResults()
        {
            _listIdentifications = new List<ExternalIdentification>();
            _listSequences = new List<SequenceEntry>();
            _fastaname = "";
            _filename = "";
        }

        #endregion


        #region Properties
        public List<ExternalIdentification> ListIdentifications
        {
            get { return _listIdentifications; }
            set { _listIdentifications = value; }
        }


        /// <summary>
        /// Modifications whose masses name the modifications parsed from Comet rows; a mass matches
        /// within 0.005 of an entry's Mass.
        /// </summary>
        public List<Modification> ListModifications
        {
            get { return _listModifications; }
            set { _listModifications = value; }
        }


        public List<SequenceEntry> ListSequences
        {
            get { return _listSequences; }
            set { _listSequences = value; }
        }


        public string Fastasname
        {
            get { return _fastaname; }
            set { _fastaname = value; }
        }


        /// <summary>
        /// Path of the Comet results file; it must be set before ReadCometResults, which opens it
        /// directly.
        /// </summary>
        public string Filename
        {
            get { return _filename; }
            set { _filename = value; }
        }
        #endregion


        #region Methods
        /// <summary>
        /// Returns true once the file has been read, even when no row passes; startingProteinNumber
        /// shifts the numbers given to new protein entries, and only hits whose e-value is strictly
        /// below eThreshold are kept.
        /// </summary>
        public bool ReadCometResults(int startingProteinNumber, double eThreshold)
        {
            string s;
            StreamReader sr;
            string[] fields;
            string[] columns;
            // Starting fresh means results from an earlier read never mix with this one.
            _listIdentifications = new List<ExternalIdentification>();
            _listSequences = new List<SequenceEntry>();
            _fastaname = "";

            // Default column positions, used when the file has no NativeSpectrumId header line or
            // the header lacks a column.
            int nidindex = 16;
            int scanindex = 0;
            int massindex = 5;
            int evalindex = 6;
            int pepindex = 18;
            int probindex = 12;
            int preaaindex = 14;
            int postaaindex = 15;
            int protcoutindex = 17;

            sr = File.OpenText(_filename);
            if (sr == null)
            {
                return false;
            }

            while (!sr.EndOfStream)
            {
                s = sr.ReadLine();
                // The fourth tab field of the version line holds the FASTA path used later to fill
                // protein sequences.
                if (s.StartsWith("CometVersion"))
                {
                    fields = s.Split(new char[] { '\t' });
                    if (fields.Length > 3)
                    {
                        _fastaname = fields[3];
                    }
                }
                else if (s.StartsWith("NativeSpectrumId"))
                {
                    // Only the named columns are remapped; note that probindex receives the
                    // plain_peptide column and pepindex the modifications column.
                    columns = s.Split(new char[] { '\t' });
                    for (int i = 0; i < columns.Length; i++)
                    {
                        if (columns[i] == "NativeSpectrumId")
                        {
                            scanindex = i;
                        }
                        if (columns[i] == "calc_neutral_mass")
                        {
                            massindex = i;
                        }
                        if (columns[i] == "e-value")
                        {
                            evalindex = i;
                        }
                        if (columns[i] == "plain_peptide")
                        {
                            probindex = i;
                        }
                        if (columns[i] == "prev_aa")
                        {
                            preaaindex = i;
                        }
                        if (columns[i] == "next_aa")
                        {
                            postaaindex = i;
                        }
                        if (columns[i] == "protein")
                        {
                            nidindex = i;
                        }
                        if (columns[i] == "protein_count")
                        {
                            protcoutindex = i;
                        }
                        if (columns[i] == "modifications")
                        {
                            pepindex = i;
                        }
                    }
                }
                else
                {
                    fields = s.Split(new char[] { '\t' });
                    // Only the four columns read before the try block are guarded here; a row too
                    // short for the others throws inside the try and is dropped.
                    if (fields.Length > Math.Max(Math.Max(evalindex, nidindex), Math.Max(pepindex, probindex)))
                    {
                        bool masterflag = false;
                        // Rows with an empty e-value are skipped without being parsed.
                        if (!string.IsNullOrEmpty(fields[evalindex]))
                        {
                            double expthreshold = Convert.ToDouble(fields[evalindex]);
                            if (expthreshold < eThreshold)
                            {
                            masterflag = false;
                            // A protein name beginning with DECOY_ marks the hit as a decoy;
                            // decoys are kept but get no sequence entry.
                            if (fields[nidindex].StartsWith("DECOY_"))
                            {
                                masterflag = true;
                            }

							// Offset 0 and no static modifications, so positions here are within
							// the peptide, not the protein.
							String modstr = ParseModificationField(fields[pepindex], fields[probindex], 0, false);

                            // Any conversion failure in the remaining columns drops the row
                            // silently instead of ending the read.
                            try
                            {
                                ExternalIdentification external = new ExternalIdentification(fields[probindex], fields[nidindex], modstr);
                                external.DecoyMatch = masterflag;
                                external.EValue = expthreshold;
                                external.Mass = Convert.ToDouble(fields[massindex]);
                                // For e-value 0.001 this gives 30, and the Score below becomes 1 -
                                // 0.001 = 0.999.
                                external.MascotScore = Math.Log10(expthreshold) * -10;

                                // A single-character field such as "-" is stored as empty, which
                                // later skips fixed-modification and protein-level parsing.
                                if (fields[pepindex].Length > 1)
                                {
                                    external.OriginalModificationField = fields[pepindex];
                                }
                                else
                                {
                                    external.OriginalModificationField = "";
                                }
                                external.Score = 1.0 - Math.Pow(10.0, external.MascotScore / -10.0);
                                external.IdNumber = Convert.ToInt32(fields[scanindex]);
                                external.ProteinCount = Convert.ToInt32(fields[protcoutindex]);
                                external.PreAminoAcid = fields[preaaindex];
                                external.PostAminoAcid = fields[postaaindex];

                                _listIdentifications.Add(external);
                            }
                            catch (Exception)
                            {
                            }
                            }
                        }
                    }
                }
            }
            sr.Close();
            if (_listIdentifications.Count > 0)
            {
                if (_listIdentifications.Count > 1)
                {
                    // Sorting by scan number first means protein entries are created, and
                    // numbered, in order of their first hit's scan.
                    IdNumberComparer nc = new IdNumberComparer();
                    _listIdentifications.Sort(nc);
                }
                SequenceEntry entry;
                String nameMatch;
                foreach (ExternalIdentification item in _listIdentifications)
                {
                    entry = null;
                    // Decoy hits create no entries and get no peptide location.
                    if (!item.DecoyMatch)
                    {
                        // With an empty protein name entry stays null, so any fixed modifications
                        // of that hit are parsed but not stored.
                        if (item.Name.Length > 0)
                        {
                            nameMatch = item.Name;
                            // A hit shared by several proteins is assigned to the first name in
                            // its comma list.
                            if (item.ProteinCount > 1 && nameMatch.Contains(","))
                            {
                                String[] proteinnames = nameMatch.Split(new char[] { ',' });
                                nameMatch = proteinnames[0];
                            }

                            foreach (SequenceEntry candidate in _listSequences)
                            {
                                // Exact match: an existing entry is reused when the hit's protein
                                // name equals the entry name.
                                if (candidate.Name == nameMatch)
                                {
                                    entry = candidate;
                                    break;
                                }
                            }
                            if (entry == null)
                            {
                                entry = new SequenceEntry(nameMatch);
                                // With startingProteinNumber 10 the first entry gets 11, the
                                // second 12, and so on.
                                entry.ProteinNumber = _listSequences.Count + startingProteinNumber + 1;
                                _listSequences.Add(entry);
                            }
                        }

                        // Fixed (static) modifications are recorded on the protein entry rather
                        // than in the hit's modification string.
                        if (item.OriginalModificationField.Length > 1)
                        {
                            if (item.OriginalModificationField.Contains("_S_"))
                            {
                                ParseFixedModificationField(item.OriginalModificationField, item.Peptide, entry);
                            }
                        }
                    }
                }
                if (_listSequences.Count > 0)
                {
                    // A FASTA path from another machine is retried as a bare file name, which is
                    // resolved against the current directory.
                    if (!File.Exists(_fastaname))
                    {
                        _fastaname = Path.GetFileName(_fastaname);
                    }
                    if (File.Exists(_fastaname))
                    {
                        FindFastaMatches();
                    }
                    // Copies each entry's number onto every hit whose name is that entry's name or
                    // starts with it before a comma.
                    if (_listSequences.Count > 0)
                    {
                        foreach (SequenceEntry item in _listSequences)
                        {
                            foreach (ExternalIdentification identification in _listIdentifications)
                            {
                                // A multi-protein name such as "A,B" starts with "A,", so it takes
                                // the number of entry A.
                                if (identification.Name == item.Name || identification.Name.StartsWith(item.Name + ","))
                                {
                                    identification.ProteinNumber = item.ProteinNumber;
                                }
                            }
                        }
                    }
                }
                // Second pass over target hits: find the entry with the same number and locate the
                // peptide in its sequence.
                foreach (ExternalIdentification item in _listIdentifications)
                {
                    if (!item.DecoyMatch)
                    {
                        foreach (SequenceEntry sequenceEntry in _listSequences)
                        {
                            if (sequenceEntry.ProteinNumber == item.ProteinNumber)
                            {
                                // nStart is the peptide length, used to compute the last residue's
                                // position.
                                int nStart = item.Peptide.Length;
                                string pre = "";
                                string post = "";
                                if (item.PreAminoAcid != "-")
                                {
                                    pre = item.PreAminoAcid;
                                }
                                if (item.PostAminoAcid != "-")
                                {
                                    post = item.PostAminoAcid;
                                }
                                int nOffset;
                                // When a preceding residue is part of the search string, the
                                // peptide starts one character after the match, so its 1-based
                                // start is nFound + 2; otherwise it is nFound + 1.
                                if (item.PreAminoAcid != "-")
                                {
                                    nOffset = 2;
                                }
                                else
                                {
                                    nOffset = 1;
                                }
                                // Including the flanking residues ties the match to the hit's
                                // context when the peptide occurs more than once.
                                string peptidesearchstring = string.Format("{0}{1}{2}", pre, item.Peptide, post);
                                int nFound = sequenceEntry.Sequence.IndexOf(peptidesearchstring);
                                if (nFound < 0)
                                {
                                    // When the peptide is not found, for example because no FASTA
                                    // sequence was loaded, PeptideId and Modification are left
                                    // unset for this hit.
                                    break;
                                }
                                // Example: sequence "MKPEPTIDER", pre "K", peptide "PEPTIDE", post
                                // "R"; "KPEPTIDER" is found at 1, so nMatch = 3, the 1-based
                                // position of the first P.
                                int nMatch = nFound + nOffset;

                                // For protein 11 and the example above this gives "11:P3-E9 = "
                                // followed by the mass with five decimals and "m".
                                item.PeptideId = string.Format("{0}:{1}{2}-{3}{4} = {5:F5}m", sequenceEntry.ProteinNumber,
                                    item.Peptide[0], nMatch, item.Peptide[nStart - 1], nMatch + nStart - 1, item.Mass);
                                // Passing nMatch - 1 shifts peptide positions to protein
                                // positions, so peptide position 1 is reported as 3 in the
                                // example.
                                item.Modification = ParseModificationField(item.OriginalModificationField, item.Peptide, nMatch - 1, false);
                                break;
                            }
                        }
                    }
                }
                if (_listIdentifications.Count > 1)
                {
                    // Targets before decoys; the comparer treats hits with the same flag as equal.
                    DecoyMatchComparer dm = new DecoyMatchComparer();
                    _listIdentifications.Sort(dm);
                }
            }
            return true;
        }


        public bool ReadMascotResults()
        {
            return false;
        }




        /// <summary>
        /// read protein sequences from a FASTA format file for updating any proteins
        /// that are currently in memory
        /// </summary>
        protected void FindFastaMatches()
        {
            // Reads '>' headers and the sequence lines after them, gives each finished record to
            // still-empty entries named by its first word, and stops early once the number of
            // updates reaches the number of entries.
            if (!(_fastaname == null || _fastaname.Length == 0)) // a file name is set
            {
                string s = null;
                string seqName = null;
                string sequence = null;
                int nUpdates = 0;
                bool requeryflag = true;

                StreamReader sr = File.OpenText(_fastaname);
                if (!sr.EndOfStream)
                {
                    while (requeryflag)
                    {
                        s = sr.ReadLine();
                        if (!requeryflag)
                        {
                            break;
                        }
                        // Lines starting with '#' are ignored, neither ending nor extending a
                        // record.
                        if (!s.StartsWith("#"))
                        {
                            if (s.StartsWith(">")) // a new sequence header, save old sequence
                            {
                                if (sequence != null)
                                {
                                    foreach (SequenceEntry entry in _listSequences)
                                    {
                                        // A header fills every still-empty entry whose name is its
                                        // first word, so entry "P1" does not match a header that
                                        // begins "P12".
                                        if (HeaderNamesEntry(seqName, entry.Name) && entry.Sequence.Length == 0)
                                        {
                                            entry.Sequence = sequence;
                                            nUpdates++;
                                        }
                                    }
                                    sequence = null;
                                }
                                // All leading '>' characters are removed, leaving the name
                                // followed by any description.
                                seqName = s.TrimStart(new char[] { '>' });
                            }
                            else
                            {
                                // Appending to a null string yields just the line, so the first
                                // sequence line starts a new record.
                                sequence += s;
                            }
                            // nUpdates counts assignments, so reading stops once as many
                            // assignments have been made as there are entries.
                            if (nUpdates == _listSequences.Count) // assume we have all the sequence data needed and stop reading
                            {
                                requeryflag = false;
                            }
                        }
                        // The end of the stream ends the loop even if some entries are still
                        // empty.
                        if (sr.EndOfStream)
                        {
                            break;
                        }
                    }
                }
                // The last record has no following header to flush it. It goes to the first
                // entry whose name is its first word, whether or not that entry already has a sequence.
                if (sequence != null && seqName != null)
                {
                    foreach (SequenceEntry entry in _listSequences)
                    {
                        if (HeaderNamesEntry(seqName, entry.Name))
                        {
                            entry.Sequence = sequence;
                            break;
                        }
                    }
                }
                sr.Close();
            }
        }

        /// <summary>
        /// True when header begins with name and the next character is whitespace or there is none;
        /// for name "P1", "P1 kinase" and "P1" match, "P1a" does not.
        /// </summary>
        private static bool HeaderNamesEntry(string header, string name)
        {
            return header.StartsWith(name) && (header.Length == name.Length || char.IsWhiteSpace(header[name.Length]));
        }

        /// <summary>
        /// Reads the comma-separated items containing "_S_", each shaped position_S_mass with an
        /// optional fourth part N or C for a terminus, and adds new ones to the entry's
        /// modification list.
        /// </summary>
        protected void ParseFixedModificationField(string entireModification, string sequence, SequenceEntry entry)
        {
            string[] fields;
            Modification modInMemory;
            int memcount;
            int moditem;
            string[] additionalFields = entireModification.Split(new char[] { ',' });
            for (moditem = 0; moditem < additionalFields.Length; moditem++)
            {
                if (additionalFields[moditem].Contains("_S_"))
                {
                    // Example: "2_S_12.5" splits into "2", "S" and "12.5"; "1_S_12.5_C" adds the
                    // terminus marker.
                    fields = additionalFields[moditem].Split(new char[] { '_' });

                    if (fields.Length >= 3)
                    {
                        // Type 3 is an ordinary residue modification, 4 C-terminal and 5
                        // N-terminal.
                        int targettype = 3;
                        int targetposition = Convert.ToInt32(fields[0]);
                        double mass = Convert.ToDouble(fields[2]);

                        if (fields.Length == 4)
                        {
                            if (fields[3] == "C" || fields[3] == "c")
                            {
                                targettype = 4;
                            }

                            if (fields[3] == "N" || fields[3] == "n")
                            {
                                targettype = 5;
                            }

                            // A C-terminal item at position 1 is moved to the last residue, so
                            // "1_S_12.5_C" on a seven-residue peptide gets position 7.
                            if (fields[3] == "C" || fields[3] == "c")
                            {
                                if (targetposition == 1)
                                {
                                    targetposition = sequence.Length;
                                }
                            }
                        }

                        // Positions are 1-based, so position 2 on "PEPTIDE" gives residue "E".
                        string residue = new String(sequence[targetposition - 1], 1);
                        string modname = "";
                        if (_listModifications != null)
                        {
                            foreach (var item in _listModifications)
                            {
                                modInMemory = item;
                                // The first listed modification within 0.005 of the mass supplies
                                // the name; with none the name stays empty.
                                if (mass >= modInMemory.Mass - 0.005 && mass <= modInMemory.Mass + 0.005)
                                {
                                    modname = modInMemory.Name;
                                    break;
                                }
                            }
                        }
                        Modification mod = new Modification();
                        mod.Residues = residue;
                        mod.Mass = mass;
                        mod.Name = modname;
                        mod.Type = (short)targettype;
                        mod.Position = targetposition;

                        // A modification already on the entry with the same residue, mass and type
                        // is not added again; the position is not compared.
                        if (entry != null)
                        {
                            bool found = false;
                            foreach (var item in entry.Modifications)
                            {
                                if (mod.Residues == item.Residues && mod.Mass == item.Mass && mod.Type == item.Type)
                                {
                                    found = true;
                                    break;
                                }
                            }
                            if (!found)
                            {
                                entry.Modifications.Add(mod);
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Builds one "(residue position+name)" group per comma-separated item, with the position
        /// shifted by proteinLocation; empty or "-" input gives an empty string, and items with
        /// fewer than three '_' parts are skipped.
        /// </summary>
        protected string ParseModificationField(string entireModification, string sequence, int proteinLocation, bool includeStaticMods)
        {
            if (entireModification.Length >= 1 && entireModification != "-")
            {
                string[] additionalFields = entireModification.Split(new char[] { ',' });
                string fullname = "";
                for (int moditem = 0; moditem < additionalFields.Length; moditem++)
                {

                    string[] fields = additionalFields[moditem].Split(new char[] { '_' });
                    if (fields.Length >= 3)
                    {
                        // Static items (middle part "S") are left out unless includeStaticMods is
                        // true.
                        if (fields[1] != "S" || includeStaticMods)
                        {
                            int targetposition = Convert.ToInt32(fields[0]);
                            double mass = Convert.ToDouble(fields[2]);
                            string modname = "";
                            if (_listModifications != null)
                            {
                                foreach (var item in _listModifications)
                                {
                                    Modification modInMemory = item;
                                    if (mass >= modInMemory.Mass - 0.005 && mass <= modInMemory.Mass + 0.005)
                                    {
                                        modname = modInMemory.Name;
                                        // A name such as "Foo (X)" is shortened to "Foo" before
                                        // use.
                                        if (modname.Contains("("))
                                        {
                                            int cp = modname.IndexOf("(");
                                            modname = modname.Substring(0, cp);
                                            modname = modname.TrimEnd(new char[] { ' ' });
                                        }
                                        break;
                                    }
                                }
                            }
                            if (modname == "")
                            {
                                // Example: "3_V_12.5" on "PEPTIDE" with proteinLocation 2 and no
                                // named match gives "(P5+12.50000)"; with a name "Foo" it gives
                                // "(P5+Foo)".
                                fullname += String.Format("({0}{1}+{2:F5})", sequence[targetposition - 1], targetposition + proteinLocation, mass);
                            }
                            else
                            {
                                fullname += String.Format("({0}{1}+{2})", sequence[targetposition - 1], targetposition + proteinLocation, modname);
                            }
                        }
                    }
                }
                return fullname;
            }
            return "";
        }
        #endregion


        #region IDisposable Members
        /// <summary>
        /// The class holds no unmanaged resources, so disposing has nothing to release.
        /// </summary>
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

    #region DecoyMatchComparer Class
    public class DecoyMatchComparer : IComparer<ExternalIdentification>
    {
        #region IComparer<ExternalIdentification> Members
        /// <summary>
        /// Orders targets before decoys; a null on either side compares as equal.
        /// </summary>
        public virtual int Compare(ExternalIdentification x, ExternalIdentification y)
        {
            if (x != null && y != null)
            {
                if (x.DecoyMatch == true && y.DecoyMatch == false)
                {
                    return 1;
                }
                else if (x.DecoyMatch == y.DecoyMatch)
                {
                    return 0;
                }
                else
                {
                    return (-1);
                }
            }
            else
            {
                return (0);
            }
        }
        #endregion
    }
    #endregion


    #region IdNumberComparer Class
    public class IdNumberComparer : IComparer<ExternalIdentification>
    {
        #region IComparer<ExternalIdentification> Members
        /// <summary>
        /// Orders by ascending IdNumber; a null on either side compares as equal.
        /// </summary>
        public virtual int Compare(ExternalIdentification x, ExternalIdentification y)
        {
            if (x != null && y != null)
            {
                if (x.IdNumber > y.IdNumber)
                {
                    return 1;
                }
                else if (x.IdNumber == y.IdNumber)
                {
                    return 0;
                }
                else
                {
                    return (-1);
                }
            }
            else
            {
                return (0);
            }
        }
        #endregion
    }
    #endregion
}
