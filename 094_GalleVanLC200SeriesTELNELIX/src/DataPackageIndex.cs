namespace GalleVan.LC200Series.TELNELIX
{
    /// <summary>
    /// Positions in a package from the detector: the prefix (ResponsePrefix), then the three value
    /// characters of a data package, least significant first (each one a base-100 digit plus 28).
    /// </summary>
    public enum DataPackageIndex
    {
        PackageType = 0,
        FirstValueNum = 1,
        SecondValueNum = 2,
        ThirdValueNum = 3
    }
}
