/*
 * Status type holding one field whose values are typed as nullable double.
 */
namespace ModuleCommunication
{
    [StatusField("0", "content", typeof(double?))]
    public class ModuleStatusDouble : ModuleStatus
    {
    }
}
