/*
 * Base for requests, adding an IsSimulated flag that is serialized alongside the Name.
 */
namespace Mivotor.Torrerix.IntegralSS
{
	[System.Serializable]
	public abstract class CommandRequest : Command	
	{
		public bool IsSimulated { get; set; }

        protected CommandRequest()
		{
        }

		public CommandRequest(string name, bool isSimulated)
            : base(name)
		{
			IsSimulated = isSimulated;	
        }
	}
}
