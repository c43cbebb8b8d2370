using System.Resources;
using System.Reflection;

namespace Mivotor.Torrerix.DDK.Pump4000DriverConfig
{
	/// <summary>
	/// Gives access to the string resources of this assembly.
	/// </summary>
	internal class ConfigResourceManager
	{		
		/// <summary>
		/// The resource name must match the assembly's generated Resources class, or every lookup
		/// returns null.
		/// </summary>
		private static ResourceManager m_ResourceManager= new ResourceManager("Mivotor.Torrerix.DDK.Pump4000DriverConfig.Properties.Resources",Assembly.GetExecutingAssembly());

		private ConfigResourceManager()
		{			
		}
		
		/// <summary>
		/// Returns the string value for the given name in the resources of the current assembly
		/// </summary>
		/// <param name="inputString"></param>
		/// <returns></returns>
		public static string GetString(string inputString)
		{			
			// Returns null when the name is missing, and callers must allow for that.
			return m_ResourceManager.GetString(inputString);
		}
	}
}
