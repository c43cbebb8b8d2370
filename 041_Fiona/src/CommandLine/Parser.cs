/*
 * Sets fields of an object from command-line switches by reflection. The constructor scans a type
 * once for fields marked with ArgumentAttribute and indexes them by long and short name,
 * case-insensitively. Parse then matches each switch to a field, converts its text to the field's
 * type, and finally checks that every field with the Required bit was given.
 * ParseArgumentsWithUsage joins both steps and prints the errors and the Usage text to the error
 * output. Every problem goes through Report, so parsing goes on after an error and all errors are
 * listed in one run.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace CommandLine
{
    /// <summary>Marks a field that a command-line argument sets: /name:value, -name:value, /flag, /flag+ or /flag-.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ArgumentAttribute : Attribute
    {
        public ArgumentAttribute(ArgumentTypes type) { Type = type; }

        public ArgumentTypes Type { get; private set; }
        public string LongName { get; set; }
        public string ShortName { get; set; }
        public string HelpText { get; set; }
    }

    /// <summary>Sets the [Argument] fields of an object from command-line arguments.</summary>
    public class Parser
    {
        private readonly Dictionary<string, FieldInfo> m_fields = new Dictionary<string, FieldInfo>(StringComparer.OrdinalIgnoreCase);
        private readonly ErrorReporter m_reporter;

        /// <summary>
        /// Static fields are scanned too, so a static [Argument] field can be a target. A null
        /// reporter is allowed, because Report uses a null-conditional call.
        /// </summary>
        public Parser(Type type, ErrorReporter reporter)
        {
            m_reporter = reporter;
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static))
            {
                ArgumentAttribute attr = (ArgumentAttribute)Attribute.GetCustomAttribute(field, typeof(ArgumentAttribute));
                if (attr == null)
                    continue;
                // Uses indexer assignment, so if two fields claim the same name, the one scanned
                // later silently takes it.
                m_fields[attr.LongName ?? field.Name] = field;
                if (attr.ShortName != null)
                    m_fields[attr.ShortName] = field;
            }
        }

        /// <summary>Reports each argument it cannot take and returns false if there was one.</summary>
        public bool Parse(string[] args, object destination)
        {
            bool ok = true;
            HashSet<FieldInfo> seen = new HashSet<FieldInfo>();
            foreach (string arg in args)
            {
                // Only a bare "/" or "-" or text without a leading switch character fails here; a
                // lone value such as "file.txt" is rejected too.
                if (arg.Length < 2 || (arg[0] != '/' && arg[0] != '-'))
                {
                    ok = Report("Unrecognized command line argument '" + arg + "'");
                    continue;
                }
                string name = arg.Substring(1), value = null;
                // Splits at the first ':' or '=', so "/out:a:b" gives name "out" and value "a:b".
                int colon = name.IndexOfAny(new[] { ':', '=' });
                if (colon >= 0)
                {
                    value = name.Substring(colon + 1);
                    name = name.Substring(0, colon);
                }
                else if (name.EndsWith("+") || name.EndsWith("-"))
                {
                    // "/v-" gives name "v" and value "false"; "/v" keeps value null, which later
                    // means true for a flag.
                    value = name.EndsWith("+") ? "true" : "false";
                    name = name.Substring(0, name.Length - 1);
                }
                FieldInfo field;
                if (!m_fields.TryGetValue(name, out field))
                {
                    ok = Report("Unrecognized command line argument '" + arg + "'");
                    continue;
                }
                ArgumentAttribute attr = (ArgumentAttribute)Attribute.GetCustomAttribute(field, typeof(ArgumentAttribute));
                // The field is marked as seen even if its value later fails to convert, so the
                // Required check below does not report it a second time; with the Multiple bit
                // each repeat simply overwrites the field.
                if (!seen.Add(field) && (attr.Type & ArgumentTypes.Multiple) == 0)
                {
                    ok = Report("Duplicate '" + name + "' argument");
                    continue;
                }
                try
                {
                    if (field.FieldType == typeof(bool) || field.FieldType == typeof(bool?))
                        field.SetValue(destination, value == null || bool.Parse(value));
                    else if (value == null)
                        ok = Report("Missing value for the '" + name + "' argument");
                    else
                        field.SetValue(destination, Convert.ChangeType(value, field.FieldType));
                }
                catch (FormatException)
                {
                    // Only FormatException (for example, bool.Parse("yes") or int text "abc")
                    // becomes a report; other exceptions from Convert.ChangeType leave Parse.
                    ok = Report("'" + value + "' is not a valid value for the '" + name + "' argument");
                }
            }
            // A HashSet removes fields indexed under both a long and a short name, so each missing
            // field is reported once.
            foreach (FieldInfo field in new HashSet<FieldInfo>(m_fields.Values))
            {
                ArgumentAttribute attr = (ArgumentAttribute)Attribute.GetCustomAttribute(field, typeof(ArgumentAttribute));
                if ((attr.Type & ArgumentTypes.Required) != 0 && !seen.Contains(field))
                    ok = Report("Missing required argument '" + (attr.LongName ?? field.Name) + "'");
            }
            return ok;
        }

        /// <summary>Parses into the [Argument] fields of destination; on any error writes the errors and the usage
        /// (each argument with its help text) to the error output and returns false.</summary>
        public static bool ParseArgumentsWithUsage(string[] args, object destination)
        {
            Parser parser = new Parser(destination.GetType(), Console.Error.WriteLine);
            if (parser.Parse(args, destination))
                return true;
            Console.Error.WriteLine(parser.Usage);
            return false;
        }

        /// <summary>One line per argument: /name:value (or /name[+|-] for a flag) and its help text.</summary>
        public string Usage
        {
            get
            {
                System.Text.StringBuilder usage = new System.Text.StringBuilder("Usage:");
                foreach (FieldInfo argument in new HashSet<FieldInfo>(m_fields.Values))
                {
                    ArgumentAttribute attr = (ArgumentAttribute)Attribute.GetCustomAttribute(argument, typeof(ArgumentAttribute));
                    bool flag = argument.FieldType == typeof(bool) || argument.FieldType == typeof(bool?);
                    // Only the long name (or field name) is listed; short names do not appear in
                    // the usage.
                    usage.AppendLine().Append("  /").Append(attr.LongName ?? argument.Name).Append(flag ? "[+|-]" : ":<value>");
                    if (attr.HelpText != null)
                        usage.Append("  ").Append(attr.HelpText);
                }
                return usage.ToString();
            }
        }

        /// <summary>
        /// Always returns false, so "ok = Report(...)" can only clear ok and never set it back.
        /// </summary>
        private bool Report(string message)
        {
            m_reporter?.Invoke(message);
            return false;
        }
    }
}
