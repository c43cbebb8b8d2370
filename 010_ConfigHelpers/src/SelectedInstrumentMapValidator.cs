/*
 * Declares the handler signature for selected instrument map validation events.
 */
namespace ConfigHelpers
{
    public delegate void SelectedInstrumentMapValidating(object sender, SelectedInstrumentMapValidatingArgs args);
}
