/*
 * Defines generic value, minimum and maximum accessors for peak parameters of any type.
 */
namespace Norrato.TOFDS {
    internal interface IPeakParameter<T> {
        T Value { get; set; }
    }
    internal interface IPeakParameterMin<T> {
        T Minimum { get; set; }
    }
    internal interface IPeakParameterMax<T> {
        T Maximum { get; set; }
    }
}
