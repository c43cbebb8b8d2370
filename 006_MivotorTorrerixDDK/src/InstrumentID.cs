/*
 * Gives each of up to sixteen instruments its own flag bit, so that a set of instruments fits in
 * one OR-ed value. It also carries an instrument's new name to subscribers through an event
 * argument and a delegate.
 */
using System;

namespace Mivotor.Torrerix.DDK
{
    /// <summary>
    /// One bit per instrument; an instrument map ORs them. Each value has two names.
    /// </summary>
    [Flags]
    public enum InstrumentID : long
    {
        /// <summary>
        /// Each value shifts an int 1 left by 0 to 15, so only the low sixteen bits of the long are
        /// used; for example, Instrument1 | Instrument3 is 1 | 4 = 5.
        /// </summary>
        Instrument1 = (1 << 0),
        Instrument2 = (1 << 1),
        Instrument3 = (1 << 2),
        Instrument4 = (1 << 3),
        Instrument5 = (1 << 4),
        Instrument6 = (1 << 5),
        Instrument7 = (1 << 6),
        Instrument8 = (1 << 7),
        Instrument9 = (1 << 8),
        Instrument10 = (1 << 9),
        Instrument11 = (1 << 10),
        Instrument12 = (1 << 11),
        Instrument13 = (1 << 12),
        Instrument14 = (1 << 13),
        Instrument15 = (1 << 14),
        Instrument16 = (1 << 15),
        /// <summary>
        /// The InstrumentID names equal the Instrument names bit for bit, so comparisons and
        /// HasFlag treat them the same, and converting a value to text may produce either name.
        /// </summary>
        InstrumentID1 = Instrument1,
        InstrumentID2 = Instrument2,
        InstrumentID3 = Instrument3,
        InstrumentID4 = Instrument4,
        InstrumentID5 = Instrument5,
        InstrumentID6 = Instrument6,
        InstrumentID7 = Instrument7,
        InstrumentID8 = Instrument8,
        InstrumentID9 = Instrument9,
        InstrumentID10 = Instrument10,
        InstrumentID11 = Instrument11,
        InstrumentID12 = Instrument12,
        InstrumentID13 = Instrument13,
        InstrumentID14 = Instrument14,
        InstrumentID15 = Instrument15,
        InstrumentID16 = Instrument16,
        // no instrument (042's PropertyObserver refuses it)
        NONE = 0
    }

    /// <summary>
    /// Tells that the host gave an instrument a new name.
    /// </summary>
    public class InstrumentNameChangedArgs : EventArgs
    {
        /// <summary>
        /// Both fields are set only in the constructor and never change afterwards.
        /// </summary>
        private readonly InstrumentID m_InstrumentID;
        private readonly string m_InstrumentName;

        public InstrumentNameChangedArgs(InstrumentID instrumentID, string instrumentName)
        {
            m_InstrumentID = instrumentID;
            m_InstrumentName = instrumentName;
        }

        public InstrumentID InstrumentID
        {
            get { return m_InstrumentID; }
        }

        public string InstrumentName
        {
            get { return m_InstrumentName; }
        }
    }

    /// <summary>
    /// The handler receives only the arguments, with no sender; the instrument is known only from
    /// args.InstrumentID.
    /// </summary>
    public delegate void InstrumentNameChangedHandler(InstrumentNameChangedArgs args);
}
