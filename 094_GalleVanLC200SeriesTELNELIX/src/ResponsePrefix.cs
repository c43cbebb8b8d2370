namespace GalleVan.LC200Series.TELNELIX
{
    /// <summary>
    /// First byte of a detector reply. Acknowledged and Error use the ASCII ACK and NAK control
    /// codes. The two data prefixes tell which channel an absorbance package belongs to.
    /// </summary>
    public enum ResponsePrefix
    {
        /// <summary>
        /// The command was acknowledged and is being performed.
        /// </summary>
        Acknowledged    = 0x06,
        /// <summary>
        /// This is the normal prefix of a data package for absorbance measurements
        /// on channel A which is the first digit in the LC200 DAD.
        /// </summary>
        DataCh1         = 0x0E,
        /// <summary>
        /// This is the normal prefix of a data package for absorbance measurements
        /// on channel B which is the second digit in the LC200 DAD.
        /// </summary>
        DataCh2         = 0x0F,
        /// <summary>
        /// An error has occurred.  The error code must be interpreted to reveal the error type.
        /// </summary>
        Error           = 0x15,
        // the names the serial link and the demo (TELNELIXComm, TELNELIXDemo: PackageTyp) use
        Ack = Acknowledged,
        Nack = Error,
        Answer1Package = DataCh1,
        Answer2Package = DataCh2,
        // ends a data package (on the line and in a .ped recording)
        TerminationCharData = 0x05
    }
}
