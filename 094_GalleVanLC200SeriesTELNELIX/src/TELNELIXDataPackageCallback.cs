namespace GalleVan.LC200Series.TELNELIX
{
    /// <summary>
    /// The delegate for invokation of a callback when a data package is received
    /// </summary>
    /// <param name="package">The data package received</param>
    public delegate void DataPackageCallback(string package);
}
