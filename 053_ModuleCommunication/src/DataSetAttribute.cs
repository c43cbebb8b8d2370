using System;

namespace ModuleCommunication
{
    /// <summary>
    /// This attribute assigns the internal data set id to a C# class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class DataSetAttribute : Attribute
    {
        /// <summary>
        /// AllowMultiple lets one class be tied to several data set ids.
        /// </summary>
        private string m_internalId;
        public string InternalId
        {
            get { return m_internalId; }
        }
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="internalId"> the internal name of the data set.
        /// This is how a data set is encoded over the serial connection. Format starts with a character and can
        /// be followed by up to 2 more characters. Characters can have values 'A' to 'Z', 'a' to 'z' and '0' to '9'.
        /// This corresponds with the actual protocol bytes.</param>
        public DataSetAttribute(string internalId)
        {
            // The id is stored as given; the up-to-three-character format described above is not
            // checked here.
            m_internalId = internalId;
        }
    }
}
