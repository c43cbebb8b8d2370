/*
 * Carries one row of a status digest: an instrument in translated and untranslated form, a name, a
 * display name, a unit, and a set point beside the actual value.
 */
namespace Norrato.TOFDS.GlobalObject
{
    public class StatusDigestEntry
    {
        public string Instrument;
        public string Name;
        public string DisplayName;
        public string DisplayValue;
        public string Unit;
        public double SetPoint;
        public double Actual;
        public string UntranslatedInstrument;

        public StatusDigestEntry(string i, string _untranslatedInstrument, string n, string d, string u, double s, double a)
        {
            Instrument = i;
            UntranslatedInstrument = _untranslatedInstrument;
            Name = n;
            DisplayName = d;
            // DisplayValue is not taken from the arguments; it starts empty and is left for
            // callers to fill in.
            DisplayValue = string.Empty;
            Unit = u;
            SetPoint = s;
            Actual = a;
        }
    }
}
