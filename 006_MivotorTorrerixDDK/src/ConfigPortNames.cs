namespace Mivotor.Torrerix.DDK
{
    /// <summary>
    /// Implemented by an IConfigDriverExchange whose host knows the ports that the instrument's drivers offer.
    /// </summary>
    public interface IConfigPortNames
    {
        /// <summary>
        /// The ports of a type as &lt;PortNames&gt;&lt;Driver name="driver"&gt;&lt;Port name="port"/&gt;...&lt;/Driver&gt;...&lt;/PortNames&gt;.
        /// </summary>
        void GetPortNames(PortTypes portType, ref string portNamesXml);
    }

    public static class ConfigDriverExchangeExtensions
    {
        /// <summary>
        /// The ports of a type that the host's drivers offer; a host that knows none answers an empty list.
        /// </summary>
        public static void GetPortNames(this IConfigDriverExchange exchange, PortTypes portType, ref string portNamesXml)
        {
            var portNames = exchange as IConfigPortNames;
            if (portNames != null)
                portNames.GetPortNames(portType, ref portNamesXml);
            else
                portNamesXml = "<PortNames />";
        }
    }
}
