/*
 * Reads the new value from a property-change event argument as an int, double or string. Each
 * getter returns null for null args; otherwise it casts args to the matching subtype and reads its
 * NewValue.
 */
using Mivotor.Torrerix.Symbols;

namespace GalleVan.LC200Series.TELNELIX
{
    public class TELNELIXEventArgHandler
    {
        public TELNELIXEventArgHandler ()
        {
        }

        /// <summary>
        /// The caller must choose the getter that matches the property's type.
        /// </summary>
        public int? GetInteger (SetPropertyEventArgs args)
        {
            if (args != null) {
                SetIntPropertyEventArgs argument = args as SetIntPropertyEventArgs;
                return argument.NewValue;
            }
            return null;
        }

        public double? GetDouble (SetPropertyEventArgs args)
        {
            if (args != null) {
                SetDoublePropertyEventArgs argument = args as SetDoublePropertyEventArgs;
                return argument.NewValue;
            }
            return null;
        }

        public string GetString (SetPropertyEventArgs args)
        {
            if (args != null) {
                SetStringPropertyEventArgs argument = args as SetStringPropertyEventArgs;
                return argument.NewValue;
            }
            return null;
        }
    }
}
