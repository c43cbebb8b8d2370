/*
 * Status type holding one string field, declared by its class attribute.
 */
namespace ModuleCommunication
{
    [StatusField("0", "content", typeof(string))]
    public class ModuleStatusString: ModuleStatus
    {
        public string Content;
    }
}
