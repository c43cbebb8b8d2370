/*
 * Turns a rack layout description into the list of sampler positions it defines. A small brace
 * parser builds a tree of nodes from the text. The constructor then picks the tray blocks from the
 * top level, reads each tray's name and optional position prefix, and walks the tray's tube
 * collections and single tubes in order, producing one RackPosition per tube. A FormatException at
 * any step empties the list, so a malformed description yields no partial layout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Mivotor.Common.LogicUtil.TrayLayout
{
    /// <summary>
    /// A sampler position: the tube <see cref="TubeName"/> in the tray <see cref="TrayName"/>; positions
    /// of a tray with a prefix are written "prefix:tube".
    /// </summary>
    public class RackPosition
    {
        public RackPosition(string trayName, string tubeName, string positionPrefix)
        {
            // Null parts become empty text, so ToString, Equals and GetHashCode never see null.
            TrayName = trayName ?? string.Empty;
            TubeName = tubeName ?? string.Empty;
            PositionPrefix = positionPrefix ?? string.Empty;
        }

        public string TrayName { get; private set; }

        public string TubeName { get; private set; }

        public string PositionPrefix { get; private set; }

        public override string ToString()
        {
            // Example: prefix "P" and tube "3" give "P:3"; with no prefix the result is just "3".
            return string.IsNullOrEmpty(PositionPrefix) ? TubeName : PositionPrefix + ":" + TubeName;
        }

        public override bool Equals(object obj)
        {
            var other = obj as RackPosition;
            return other != null && other.TrayName == TrayName && other.TubeName == TubeName && other.PositionPrefix == PositionPrefix;
        }

        public override int GetHashCode()
        {
            // Equal positions also have equal ToString text, so the hash agrees with Equals.
            // Positions in different trays with the same prefix and tube share a hash but are not
            // equal.
            return ToString().GetHashCode();
        }
    }

    /// <summary>
    /// The positions of a rack layout description as the driver kit's layout builder writes it
    /// (tray{"name";...;PosPrefix{"P"};tubes{arc|line|rect{count...;enum{...}};tube{"name";...}}};tray{...}),
    /// tray by tray in the order of the description. A text that is no such description has no positions.
    /// </summary>
    public class RackDescription : IEnumerable<RackPosition>
    {
        private readonly List<RackPosition> m_Positions = new List<RackPosition>();

        public RackDescription(string description)
        {
            // Null or empty text leaves the list empty.
            if (string.IsNullOrEmpty(description))
            {
                return;
            }
            try
            {
                int index = 0;
                // Parse starts at index 0 and returns at the first '}' that closes nothing, or at
                // the end. Only top-level blocks named "tray" count; other top-level items are
                // skipped. Example: tray{"R1";PosPrefix{"A"};line{3}} yields A:1, A:2 and A:3 in
                // tray R1.
                foreach (Node tray in Parse(description, ref index).Where(node => node.Name == "tray"))
                {
                    // The tray name is the first unnamed item (quoted text or a bare word); a tray
                    // without one gets empty text.
                    string trayName = tray.Children.Where(node => node.Name == null).Select(node => node.Text).FirstOrDefault() ?? string.Empty;
                    Node prefix = tray.Children.FirstOrDefault(node => string.Equals(node.Name, "PosPrefix", StringComparison.OrdinalIgnoreCase));
                    // The prefix is the text of the first item of PosPrefix, which is matched
                    // ignoring case; an empty PosPrefix{} gives no prefix.
                    string positionPrefix = prefix != null && prefix.Children.Count > 0 ? prefix.Children[0].Text : string.Empty;
                    foreach (string tube in Tubes(tray))
                    {
                        m_Positions.Add(new RackPosition(trayName, tube, positionPrefix));
                    }
                }
            }
            catch (FormatException)
            {
                // Positions of trays read before the error are dropped too.
                m_Positions.Clear();
            }
        }

        public IEnumerator<RackPosition> GetEnumerator()
        {
            return m_Positions.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// The tube names of a tray's tube collections and single tubes, in the order they stand.
        /// </summary>
        private static IEnumerable<string> Tubes(Node parent)
        {
            // Unnamed items (the tray name, loose words and numbers) name no tubes and are
            // skipped.
            foreach (Node node in parent.Children.Where(child => child.Name != null))
            {
                switch (node.Name)
                {
                    case "tube":
                        // A single tube's name is its first unnamed item.
                        yield return node.Children.First(child => child.Name == null).Text;
                        break;
                    case "arc":
                    case "line":
                    case "rect":
                        // Counts are the unquoted numeric items; a quoted "4" is not a count.
                        List<Node> numbers = node.Children.Where(child => child.Name == null && !child.Quoted && IsNumber(child.Text)).ToList();
                        // rect multiplies its first two numbers, so rect{4;6;...} has 24 tubes;
                        // arc and line take the first number. Number truncates, so 2.9 counts as
                        // 2.
                        int count = node.Name == "rect" ? Number(numbers[0]) * Number(numbers[1]) : Number(numbers[0]);
                        // An enum block names the tubes; without it a name block is used; without
                        // either, the tubes are numbered from 1.
                        Node enumeration = node.Children.FirstOrDefault(child => child.Name == "enum")
                                           ?? node.Children.FirstOrDefault(child => child.Name == "name");
                        foreach (string name in Enumerate(enumeration, count))
                        {
                            yield return name;
                        }
                        break;
                    default:
                        // Any other named block, such as tubes{...}, is walked for the collections
                        // it holds, so the depth of nesting doesn't matter.
                        foreach (string name in Tubes(node))
                        {
                            yield return name;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// The names of <paramref name="count"/> tubes: a quoted list "A:B:C", a quoted pattern with %p% for
        /// the tube number (from the first number on), or the numbers themselves; an enumeration
        /// scheme word in front is skipped.
        /// </summary>
        private static IEnumerable<string> Enumerate(Node enumeration, int count)
        {
            // Only quoted items and numbers are arguments, so a bare scheme word in front drops
            // out.
            List<Node> arguments = enumeration == null ? new List<Node>() : enumeration.Children.Where(child => child.Quoted || IsNumber(child.Text)).ToList();
            Node quoted = arguments.FirstOrDefault(child => child.Quoted);
            List<int> numbers = arguments.Where(child => !child.Quoted).Select(Number).ToList();
            // Numbering starts at the first number, or at 1 when there is none.
            int first = numbers.Count > 0 ? numbers[0] : 1;
            if (quoted != null && !quoted.Text.Contains("%p%"))
            {
                // A quoted list without %p% is split at ':' and cut to count. "A:B:C" with count 2
                // gives A and B; with count 5 it still gives only the three names.
                string[] names = quoted.Text.Split(':');
                return names.Take(count);
            }
            // Example: pattern "T%p%", first 3 and count 2 give T3 and T4. With no quoted item the
            // names are the bare numbers.
            string pattern = quoted != null ? quoted.Text : "%p%";
            // Math.Max keeps a negative count from reaching Enumerable.Range, which would throw;
            // such a count yields no names instead.
            return Enumerable.Range(first, Math.Max(count, 0)).Select(number => pattern.Replace("%p%", number.ToString(CultureInfo.InvariantCulture)));
        }

        private static bool IsNumber(string text)
        {
            double value;
            // Invariant culture with Float style: a sign, one decimal point and an exponent are
            // allowed; null text is no number.
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        private static int Number(Node node)
        {
            // Truncates toward zero. Callers pass only items already filtered with IsNumber.
            return (int)double.Parse(node.Text, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads ';'-separated items up to the closing brace (or the end): "text", word, number or word{items}.
        /// </summary>
        private static List<Node> Parse(string text, ref int index)
        {
            // On return, index stands on the '}' that ended this level or at the end of the text;
            // the caller checks which.
            var nodes = new List<Node>();
            while (index < text.Length && text[index] != '}')
            {
                char c = text[index];
                if (c == ';' || char.IsWhiteSpace(c))
                {
                    index++;
                }
                else if (c == '"')
                {
                    // Quoted text runs to the next quote; there is no escape for a quote inside
                    // it.
                    int end = text.IndexOf('"', index + 1);
                    if (end < 0)
                    {
                        // An unclosed quote is a format error, which the constructor turns into an
                        // empty layout.
                        throw new FormatException();
                    }
                    nodes.Add(new Node { Text = text.Substring(index + 1, end - index - 1), Quoted = true });
                    index = end + 1;
                }
                else
                {
                    var word = new StringBuilder();
                    // A bare word runs up to ';', '{' or '}', so it may hold inner spaces; it is
                    // trimmed afterwards.
                    while (index < text.Length && text[index] != ';' && text[index] != '{' && text[index] != '}')
                    {
                        word.Append(text[index++]);
                    }
                    if (index < text.Length && text[index] == '{')
                    {
                        index++;
                        var node = new Node { Name = word.ToString().Trim(), Children = Parse(text, ref index) };
                        // Reaching the end means this block's '}' is missing.
                        if (index >= text.Length)
                        {
                            throw new FormatException();
                        }
                        // Steps over the closing '}' of this block.
                        index++;
                        nodes.Add(node);
                    }
                    else
                    {
                        nodes.Add(new Node { Text = word.ToString().Trim() });
                    }
                }
            }
            return nodes;
        }

        private sealed class Node
        {
            /// <summary>
            /// Name is set only on blocks (word{...}) and Text only on leaves. Leaves keep an empty
            /// Children list, so lookups over Children need no null check.
            /// </summary>
            public string Name;
            public string Text;
            public bool Quoted;
            public List<Node> Children = new List<Node>();
        }
    }
}
