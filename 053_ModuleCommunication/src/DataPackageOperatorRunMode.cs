namespace ModuleCommunication
{
    /// <summary>
    /// Defines all operating modes of the data package operator.
    /// </summary>
    public enum DataPackageOperatorRunMode
    {
        /// <summary>
        /// Initial State or error occurred
        /// </summary>
        Inactive,
        /// <summary>
        /// Data Package operator validates the reserved file space
        /// </summary>
        Validating,
        /// <summary>
        /// Data Package operator is writing received data packages in simulation file
        /// </summary>
        WritingSimulationData,
        /// <summary>
        /// Data Package operator is reading data packages from simulation file
        /// </summary>
        ReadingSimulationData,
        /// <summary>
        /// Data Package operator is reading data packages from simulation file in an endless loop
        /// </summary>
        ReadingSimulationDataEndless,
        /// <summary>
        /// Data Package operator does not have a simulation file specified.
        /// </summary>
        NoSimulationFileAvailable
    }
}
