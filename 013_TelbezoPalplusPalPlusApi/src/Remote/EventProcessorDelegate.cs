/*
 * Callback signature that receives an event message and its arguments, both untyped.
 */
namespace Telbezo.Palplus.PalPlusApi.Remote
{
    internal delegate void EventProcessorDelegate(object message, object args);
}
