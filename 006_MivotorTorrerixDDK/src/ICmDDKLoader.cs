namespace Mivotor.Torrerix.DDK
{
    /// <summary>
    /// Finds installed plug-ins (drivers, configuration plug-ins) and creates them.
    /// </summary>
    public interface ICmDDKLoader
    {
        /// <summary>
        /// Creates the object a plug-in XML node names.
        /// </summary>
        object CreateInstance(string componentXml);

        /// <summary>
        /// Creates the newest plug-in of the given kind (its XML element name) for a driver ID;
        /// null when none is found.
        /// </summary>
        object CreateInstance(string type, string driverID);
    }
}
