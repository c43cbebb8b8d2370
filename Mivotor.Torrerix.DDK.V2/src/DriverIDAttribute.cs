namespace Mivotor.Torrerix.DDK.V2.Driver
{
    using System;

    /// <summary>
    /// Names the driver ID that a plug-in class serves; the editor assigns the plug-in to every device whose driver
    /// has this ID. A class may carry several.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class DriverIDAttribute : Attribute
    {
        public DriverIDAttribute(string driverID)
        {
            DriverID = driverID;
        }

        public string DriverID { get; private set; }
    }
}
