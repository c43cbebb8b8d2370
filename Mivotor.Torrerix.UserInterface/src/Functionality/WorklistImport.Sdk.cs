using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Mivotor.Torrerix.Data;

namespace Mivotor.Torrerix.Functionality.Exporting.WorklistImport
{
    /// <summary>
    /// The worklist import as the SDK runs it: the XML worklist names its sequence by URL
    /// (&lt;Worklist Sequence="chrom://host/vault/folder/name"&gt;&lt;Injection Name=".."/&gt;...&lt;/Worklist&gt;); a sequence that
    /// exists gets the injections it doesn't hold yet, else it is created with them.
    /// </summary>
    public partial class XmlWorklistImport
    {
        /// <summary>
        /// Imports the worklist file; without a sequence URL in the worklist the sequence is named after the file
        /// below <paramref name="location"/>.
        /// </summary>
        public bool TryImport(string fileName, IItemContainer location, ref Uri sequenceUrl)
        {
            if (sequenceUrl == null && location != null)
            {
                sequenceUrl = new Uri(location.Url.AbsoluteUri.TrimEnd('/') + "/" + Uri.EscapeDataString(Path.GetFileNameWithoutExtension(fileName)));
            }
            using (Stream stream = File.OpenRead(fileName))
            {
                return TryImport(stream, location, ref sequenceUrl, false);
            }
        }

        /// <summary>
        /// Imports the XML worklist read from <paramref name="stream"/> (closed afterwards when
        /// <paramref name="closeStream"/>) into the sequence it names, or else into <paramref name="sequenceUrl"/>.
        /// </summary>
        public bool TryImport(Stream stream, IItemContainer location, ref Uri sequenceUrl, bool closeStream)
        {
            m_Messages.Clear();
            try
            {
                XElement worklist = XDocument.Load(stream).Root;
                string named = (string)worklist.Attribute("Sequence");
                Uri target = named != null ? new Uri(named) : sequenceUrl;
                if (target == null)
                {
                    m_Messages.Add("The worklist names no sequence.");
                    return false;
                }
                ISequence sequence;
                if (ItemCache.TryGetItem(target, out sequence))
                {
                    m_Messages.Add("Sequence " + target + " updated.");
                }
                else
                {
                    IItemContainer parent;
                    string parentUrl = target.AbsoluteUri.Substring(0, target.AbsoluteUri.TrimEnd('/').LastIndexOf('/'));
                    if (!ItemCache.TryGetItem(new Uri(parentUrl), out parent))
                    {
                        m_Messages.Add("There is no folder " + parentUrl + " to create the sequence in.");
                        return false;
                    }
                    sequence = (ISequence)parent.CreateItem(ItemTypeId.Sequence, Uri.UnescapeDataString(target.Segments.Last().TrimEnd('/')));
                    m_Messages.Add("Sequence " + sequence.Url + " created.");
                }
                foreach (string injection in worklist.Elements("Injection").Select(item => (string)item.Attribute("Name")).Where(item => !string.IsNullOrEmpty(item)))
                {
                    if (sequence.Children.Any(child => child is IInjection && string.Equals(child.Name, injection, StringComparison.OrdinalIgnoreCase)))
                    {
                        m_Messages.Add("Injection " + injection + " kept.");
                        continue;
                    }
                    ((IItemContainer)sequence).CreateItem(ItemTypeId.Injection, injection);
                    m_Messages.Add("Injection " + injection + " added.");
                }
                sequenceUrl = sequence.Url;
                return true;
            }
            catch (Exception e)
            {
                m_Messages.Add(e.Message);
                return false;
            }
            finally
            {
                if (closeStream)
                {
                    stream.Dispose();
                }
            }
        }

        /// <summary>What the last import did and what failed, one line each.</summary>
        public string ResultsString()
        {
            return string.Join(Environment.NewLine, m_Messages);
        }
    }
}
