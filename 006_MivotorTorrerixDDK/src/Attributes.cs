using System;

namespace Mivotor.Torrerix.DDK
{
    /// <summary>
    /// The ID under which a driver, or the configuration plug-in of a driver, is found.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class DriverIDAttribute : Attribute
    {
        private readonly string m_DriverID;

        public DriverIDAttribute(string driverID)
        {
            m_DriverID = driverID;
        }

        public string DriverID
        {
            get { return m_DriverID; }
        }
    }

    /// <summary>
    /// The maker of the module a driver assembly controls, shown beside the driver's own maker.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
    public sealed class ModuleManufacturerAttribute : Attribute
    {
        private readonly string m_Manufacturer;

        public ModuleManufacturerAttribute(string manufacturer)
        {
            m_Manufacturer = manufacturer;
        }

        public string Manufacturer
        {
            get { return m_Manufacturer; }
        }
    }

    /// <summary>
    /// The name of the icon file a configuration plug-in shows for its instrument.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class CustomIconAttribute : Attribute
    {
        private readonly string m_CustomIcon;

        public CustomIconAttribute(string customIcon)
        {
            m_CustomIcon = customIcon;
        }

        public string CustomIcon
        {
            get { return m_CustomIcon; }
        }
    }
}
