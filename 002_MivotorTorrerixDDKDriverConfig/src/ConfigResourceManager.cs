using System.Reflection;
using System.Resources;

namespace Mivotor.Torrerix.DDK.DriverConfig
{
	/// <summary>
	/// Implements an interface for accessing strings stored the config.exe's Properties.Resource.resx.
	/// </summary>
	internal class ConfigResourceManager
	{
		#region Class member variables definition    
		/// <summary>
		/// Local reference to a .NET resource manager
		/// </summary>
		static ResourceManager m_ResourceManager = new ResourceManager("Mivotor.Chromeleon.DDK.DriverConfig.Properties.Resources", Assembly.GetExecutingAssembly());
		#endregion

		#region Constructor    
		/// <summary>
		/// Hiding the constructor, we won't need any instances of this class, only static calls to GetString
		/// </summary>
		private ConfigResourceManager()
		{
		}
		#endregion
		#region Implementing static methods    
		/// <summary>
		/// The main interface to this class, gets a string from the Properties.Resources.resx
		/// </summary>
		/// <param name="inputString">The string identifying a particular resource string.</param>
		/// <returns>The desired string contained in the specified resource file.</returns>
		public static string GetString (string inputString)
		{
			// Returns null when no resource has that name; GetValue depends on that to fall back
			// to the raw value.
			return m_ResourceManager.GetString(inputString);
		}
		#endregion
	}
}
