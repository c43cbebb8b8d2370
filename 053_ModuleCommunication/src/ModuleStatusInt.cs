/*
 * Status type holding one nullable int field, plus a format string.
 */
namespace ModuleCommunication
{
    [StatusField("0", "content", typeof(int?), "{0:#0}")]
    public class ModuleStatusInt: ModuleStatus
    {
    }
}
