/*
 * Exposes a named discrete value of type T to the SDK. It either wraps an existing internal
 * discrete value or builds a new one from a value and a name. Value, Name and ReadOnly are
 * read-only pass-throughs to that internal value.
 */
namespace Brimerel.Torrerix.Sdk.Types
{
    using SdkTypes = Brimerel.Torrerix.Sdk.Interfaces.Types;
    using Utilities = Brimerel.Torrerix.Sdk.Utilities;
    using Common = Brimerel.Torrerix.Sdk.Common;
    using TorrerixAdaptee = Mivotor.Torrerix.Common.DataTypes;

    internal class DiscreteValue<T> : Common.AdapterItem<TorrerixAdaptee.IDiscreteValue<T>>,
                                      SdkTypes.IDiscreteValue<T>
    {
        #region Constructors & Destructor

        public DiscreteValue(TorrerixAdaptee.IDiscreteValue<T> adaptee) : base(adaptee)
        {}

        /// <summary>
        /// Creates a writable internal value. The three-argument overload lets the caller choose
        /// ReadOnly.
        /// </summary>
        public DiscreteValue(T value, string name)
        {
            // Adaptee is assigned after the base's parameterless constructor has run, not passed
            // to the base as in the first constructor.
            this.Adaptee = new TorrerixAdaptee.DiscreteValue<T>(value, name) {ReadOnly = false};
        }

        public DiscreteValue(T value, string name, bool readOnly)
        {
            this.Adaptee = new TorrerixAdaptee.DiscreteValue<T>(value, name) {ReadOnly = readOnly};
        }

        #endregion

        #region Sdk.Interfaces.Types.IDiscreteValue Implementation

        public T Value
        {
            get 
            { 
                return Adaptee.Value; 
            }
        }

        public string Name
        {
            get { return Adaptee.Name; }
        }


        public bool ReadOnly
        {
            get { return Adaptee.ReadOnly; }
        }
     

        

        #endregion
    }
}
