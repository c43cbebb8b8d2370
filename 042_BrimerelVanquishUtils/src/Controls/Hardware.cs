/*
 * Holds one browsed device as an unchangeable address and serial number, with equality by address
 * alone, so list lookups treat entries sharing an address as one device.
 */
using System;

namespace Brimerel.Vanquish.Utils.Controls
{
    public class Hardware
    {
        string m_Address;
        string m_SerialNumber;

        public Hardware(string address, string serialNumber)
            : base()
        {
            m_Address = address;
            m_SerialNumber = serialNumber;
        }

        public string Address
        {
            get { return m_Address; }
        }

        public string SerialNumber
        {
            get { return m_SerialNumber; }
        }

        public override bool Equals(object obj)
        {
            bool retval = false;
            Hardware other = obj as Hardware;

            if (other == null)
                return false;

            // The serial number is ignored, so two entries differing only in serial are equal;
            // GetHashCode likewise hashes only the address, and a null address hashes to 0.
            if (this.Address.CompareTo(other.Address) == 0)
                retval = true;

            return retval;
        }

        public override int GetHashCode()
        {
            return m_Address == null ? 0 : StringComparer.CurrentCulture.GetHashCode(m_Address);
        }
    }
}
