namespace ModuleCommunication.MivotorFirmwarePlatform
{
    /// <summary>
    /// Service level definition
    /// </summary>
    public enum ServiceLevel
    {
        /// <summary>
        /// Off is the first member, so it is the default value.
        /// </summary>
        Off,
        Service,
        Factory
    }
}
