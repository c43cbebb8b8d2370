namespace Brimerel.Vanquish.Utils
{
    /// <summary>
    /// Carries no data, so listeners read the new selection from the control itself.
    /// </summary>
    public delegate void BrowseHardwareNewSelection();

    /// <summary>
    /// Reports a new dialog state, such as DialogOk or PortNotSelected, to the hosting DDK dialog.
    /// </summary>
    public delegate void DialogStateUpdate(VanquishUtilities.DialogState newState);
    
    /// <summary>
    /// This enum is used for communication results, that can be sent by the driver using Task Send
    /// </summary>
    /// <remarks>All enumeration values starting with capital characters have a corresponding set of definitions in the XML specifications </remarks>
    public enum ECommunicationResults
    {
        /// <summary>
        /// Unknown is 0, so a default-initialised value reads as Unknown; Ok through Data follow as
        /// 1 to 5.
        /// </summary>
        Unknown = 0,
        Ok,
        Busy,
        Error,
        Corrupt,
        Data
    };

    /// <summary>
    /// Enumeration to represent the different buzzer volume steps
    /// </summary>
    public enum BuzzerVolumeSteps
    {
        // used for Chromeleon driver purposes
        Standard = 0,
        // used for Chromeleon driver purposes
        Loud = 1,
    };
   
}
