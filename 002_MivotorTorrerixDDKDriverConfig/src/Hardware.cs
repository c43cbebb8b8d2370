using System;

namespace Mivotor.Torrerix.DDK.DriverConfig
{
    /// <summary>
    /// A found hardware item with its address and serial number.
    /// </summary>
    public class Hardware
    {
        /// <summary>
        /// Local string for storing the found address.
        /// </summary>
        private string m_Address;

        ///<summary>
        /// Local string for storing the found serialnumber
        ///</summary>
        private string m_SerialNumber;
    
        /// <summary>
        /// Implements a Hardware.
        /// </summary>
        /// <param name="address">The found address.</param>
        /// <param name="serialNumber">The found serial number.</param>
        public Hardware(string address, string serialNumber)
        { 
            this.m_Address = address;
            m_SerialNumber = serialNumber;
        }

        /// <summary>
        /// Returns the found address.
        /// </summary>
        /// <returns>Address</returns>
        public string Address
        {
            get { return m_Address;}
        }

        ///<summary>
        /// Returns the found serial number
        ///</summary>
        /// <returns>Serial number</returns>
        public string SerialNumber
        {
            get { return m_SerialNumber;}
        }

        /// <summary>
        /// Determines whether the specified System.Object equals the current System.Object.
        /// </summary>
        /// <param name="obj">The System.Object to compare with the current System.Object.</param>
        /// <returns>true if both have the same address</returns>
        public override bool Equals(Object obj)
        {
            bool bReturn = false;
            Hardware pHardware = obj as Hardware;

            if(pHardware == null)
            {
                return false;
            }

            // Two items are equal when their addresses match, whatever their serial numbers; the
            // comparison is ordinal-sensitive to culture through CompareTo, and a null Address
            // throws here.
            if (Address.CompareTo(pHardware.Address) == 0)
            {
                bReturn = true;
            }
            return bReturn;
        }

        /// <summary>
        /// Serves as a hash function for a particular type. Returns the hash code for this instance.
        /// </summary>
        /// <returns>The hash code</returns>
		public override int GetHashCode()
		{
			// Equal addresses give equal hashes, as Equals compares the addresses.
			return Address == null ? 0 : StringComparer.CurrentCulture.GetHashCode(Address);
		}
    }
}
