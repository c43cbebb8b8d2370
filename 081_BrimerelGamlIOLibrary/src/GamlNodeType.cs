namespace Brimerel.GamlIO.Library
{
    /// <summary>
    /// Tree levels of the document, from the root GAML node down to one peak row in a peak table.
    /// </summary>
    public enum GamlNodeType  
    {
        Gaml            = 0,       // GAML as a root node
        Experiment      = 1,       // Experiment node
        Trace           = 2,       // Trace node
        Xdata           = 3,       // X Axis data node
        Ydata           = 4,       // Y Axis data node
        PeakTable       = 5,       // PeakTable as absolute or relative to Experiment or Trace node
        Peak            = 6        // Peak node used in Peak page as a row of a Peak Table
    }
}
