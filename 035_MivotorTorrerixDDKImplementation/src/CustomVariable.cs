/*
 * Holds a named custom variable whose value string is converted once, at construction, according
 * to its type; for any type other than Number or Text, neither Number nor Text is set.
 */
namespace Mivotor.Torrerix.DDK.Implementation
{
    using System;
    using System.Globalization;

    using Mivotor.Torrerix.Symbols;

    public class CustomVariable : ICustomVariable
    {
        internal CustomVariable(string name, CustomVariableType type, string value)
        {
            this.Name = name;
            this.Type = type;            

            switch (this.Type)
            {
                case CustomVariableType.Number:
                    if (string.IsNullOrEmpty(value))
                    {
                        this.Number = null;
                    }
                    else
                    {
                        // With NumberStyles.Number and invariant culture, "1,234.5" parses to
                        // 1234.5 on any machine culture, while a malformed string throws
                        // FormatException from this constructor.
                        this.Number = double.Parse(value, NumberStyles.Number, CultureInfo.InvariantCulture);
                    }
                    break;
                case CustomVariableType.Text:
                    this.Text = value;
                    break;
            }
        }

        public string Name { get; private set; }
        public Nullable<double> Number { get; private set; }
        public string Text { get; private set; }
        public CustomVariableType Type { get; private set; }
    }
}
