/*
 * A response that wraps an exception. A null or empty name falls back to this class's own name.
 */
namespace Mivotor.Torrerix.IntegralSS
{
	[System.Serializable]
    public class CommandExceptionResponse : CommandResponse
	{
		protected CommandExceptionResponse()
		{
        }

		public CommandExceptionResponse(string name, System.Exception exception)
            : base(string.IsNullOrEmpty(name) ? typeof(CommandExceptionResponse).Name : name, exception)
		{
        }
    }
}
