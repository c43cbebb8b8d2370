using Agilent.Analytical.WS7890.Client;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;

using GC7890Helper;

using GC7890Toolbox;

using IDevice = Mivotor.Torrerix.Symbols.IDevice;

namespace GC7890Driver
{
    /// <summary>
    /// The class creates and updates properties of the string data type and additionally
    /// issues a audit for such that have changed to a set value
    /// </summary>
    class CmStringLoggingSymbol : CmStringSymbol
    {
        public CmStringLoggingSymbol(IDDK ddk, IDevice ParentDevice, string sDeviceName, string sHelpString, int stringLength)
            : base(ddk, ParentDevice, sDeviceName, sHelpString, stringLength)
        {
        }

        /// <summary> Update the CM symbol at the end of a scan </summary>
        /// <param name="GCStatusInformation"> GC/WS status information object </param>
        /// <returns> <c>true</c> if symbols updated successfully, <c>false</c> otherwise </returns>
        public override bool UpdateSymbolValue(object GCStatusInformation)
        {
            // The value is read under the reflection lock, but the compare, update and log run
            // outside it so the property is not touched while the lock is held.
            string newValue;

            lock (m_ReflectionStringAccessMutex)
            {
                if (!CheckArgsFor_UpdateSymbolValue(GCStatusInformation))
                    return false;

                newValue = new PropertyReflector<string>().GetPropertyValueByReflection(
                                m_sReflectionPropertyUpdateQualifier, GCStatusInformation);
            }

            // Only a changed value is updated and logged, so an unchanged status string never
            // produces a repeated audit entry.
            if (m_StringProperty.Value != newValue)
            {
                m_StringProperty.Update(newValue);
                // An empty or null value is stored but not logged, so clearing the string leaves
                // no audit entry.
                if (!string.IsNullOrEmpty(newValue))
                    m_StringProperty.LogValue(); //without changing the value this can trigger a log message
            }
            return true;
        }
    }
}
