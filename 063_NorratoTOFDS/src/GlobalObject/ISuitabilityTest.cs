using System.Runtime.InteropServices;

namespace Norrato.TOFDS.GlobalObject
{
    /// <summary>
    /// Interface for SystemSuitabilityTest
    /// </summary>
    public interface ISuitabilityTest
    {
        // Name of test
        string Name { get; }

        // Parameter names
        string[] ParamName { get; }

        // Test description
        string TestDescription { get; }

        /// <summary>
        /// Key that identifies the test; it matches a SuitabilityFunctionKeys value.
        /// </summary>
        int Key { get; }

        /// <summary>
        /// True when the test needs scanset data as well as its parameter values.
        /// </summary>
        bool UsesScanset { [return: MarshalAs(UnmanagedType.U1)] get; }

        // Parameter values
        double[] Params { get; set; }

        // Result string
        string ToString();
    }
}
