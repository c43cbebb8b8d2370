using System;
using System.Linq;
using Mivotor.Torrerix.UserInterface.InstrumentControls;

namespace Mivotor.Torrerix.ConsoleFramework
{
    /// <summary>
    /// A URI on the command line that can't be read.
    /// </summary>
    [Serializable]
    public class UriException : Exception
    {
        public UriException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// The console's command line: "/?" (help), an item URI ("chrom://host/vault/folder/item", its query may
    /// carry "PAT=token"), an instrument URI, "/OpenStudio" (open the item in the studio), or file names
    /// (handled by the console itself).
    /// </summary>
    public class ParsedCommandLineArguments
    {
        public const string ItemUriScheme = "chrom";

        private string m_MainUri;
        private string m_MainInstrumentUri;

        public bool ShowHelp { get; private set; }

        public bool OpenStudio { get; private set; }

        public bool IsTorrerixUriSpecified
        {
            get { return m_MainUri != null; }
        }

        public bool IsTorrerixInstrumentUriSpecified
        {
            get { return m_MainInstrumentUri != null; }
        }

        /// <exception cref="UriException">The item URI given can't be read.</exception>
        public Uri MainUri
        {
            get { return ToUri(m_MainUri); }
        }

        public Uri MainInstrumentUri
        {
            get { return ToUri(m_MainInstrumentUri); }
        }

        /// <exception cref="ArgumentException">An option the console doesn't know.</exception>
        public void Parse(string[] arguments)
        {
            foreach (string argument in arguments.Where(argument => !string.IsNullOrEmpty(argument)))
            {
                string option = argument.TrimStart('/', '-');
                if (argument == "/?" || argument == "-?" || (option != argument && option.Equals("help", StringComparison.OrdinalIgnoreCase)))
                {
                    ShowHelp = true;
                }
                else if (option != argument && option.Equals("OpenStudio", StringComparison.OrdinalIgnoreCase))
                {
                    OpenStudio = true;
                }
                else if (HasScheme(argument, ItemUriScheme))
                {
                    m_MainUri = m_MainUri ?? argument;
                }
                else if (HasScheme(argument, InstrumentListItem.UriScheme))
                {
                    m_MainInstrumentUri = m_MainInstrumentUri ?? argument;
                }
                else if (option != argument && option.IndexOfAny(new[] { '/', '\\', '.' }) < 0)
                {
                    throw new ArgumentException("Unknown command line option '" + argument + "'.");
                }
            }
        }

        /// <summary>
        /// True when the URI names nothing below its scheme ("chrom:", "chrom:///").
        /// </summary>
        public bool IsUriEmpty(Uri uri)
        {
            return uri == null || (string.IsNullOrEmpty(uri.Host) && uri.AbsolutePath.Trim('/').Length == 0);
        }

        private static bool HasScheme(string argument, string scheme)
        {
            return argument.StartsWith(scheme + ":", StringComparison.OrdinalIgnoreCase);
        }

        private static Uri ToUri(string text)
        {
            if (text == null)
            {
                return null;
            }
            try
            {
                return new Uri(text, UriKind.Absolute);
            }
            catch (UriFormatException e)
            {
                throw new UriException("The URL '" + text + "' can't be read: " + e.Message, e);
            }
        }
    }
}
