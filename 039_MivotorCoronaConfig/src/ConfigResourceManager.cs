/*
 * Looks up localized strings by key from the assembly's Properties.Resources set, through one
 * ResourceManager built once in the static constructor and shared by every caller.
 */
namespace Mivotor.Corona.Config
{
    using System.Resources;
    using System.Reflection;

    #region Default

    internal class ConfigResourceManager
    #endregion
    {
        #region Methods

        public static string GetString(string inputString)
        {
            // Returns null when the key is absent.
            return m_ResourceManager.GetString(inputString);
        }

        #endregion Methods

        #region Fields

        private static readonly ResourceManager m_ResourceManager;

        #endregion Fields

        #region Constructor

        static ConfigResourceManager()
        {
            m_ResourceManager = new ResourceManager("Mivotor.Corona.Config.Properties.Resources", Assembly.GetExecutingAssembly());
        }

        #endregion
    }
}
