using Xunit;

namespace ChargedAerosol.Tests
{
    // The drivers run under the instrument-controller stand-in, as the README starts them, one at a time (the
    // controller names the driver's FIFOs after its ID).
    [CollectionDefinition("Corona controller", DisableParallelization = true)]
    public class ControllerCollection
    {
    }
}
