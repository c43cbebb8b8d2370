namespace LorraTix.ELSD.Master.Common
{
    /// <summary>
    /// A set point and the value read back; a simulated device reaches its set point at once.
    /// </summary>
    public class NominalValuePair<T>
    {
        private T _nominal;

        public NominalValuePair(T nominal)
        {
            Nominal = nominal;
        }

        public T Nominal
        {
            get { return _nominal; }
            set
            {
                _nominal = value;
                Value = value;
            }
        }

        public T Value { get; set; }
    }
}
