namespace Mivotor.Torrerix.DDK.DriverConfig
{
    /// <summary>
    /// What this plug-in asks of the hardware browser (compiled from part 002) beside the address.
    /// </summary>
    public partial class BrowseForHardware
    {
        /// <summary>
        /// Gets back the serial number of the hardware selected by the user, or an empty string.
        /// </summary>
        public string SelectedSerialNumber
        {
            get
            {
                return this.m_SelectedHardware != null ? this.m_SelectedHardware.SerialNumber : string.Empty;
            }
        }
    }
}
