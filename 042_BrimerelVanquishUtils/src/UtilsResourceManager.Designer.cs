namespace Brimerel.Vanquish.Utils {
    internal class UtilsResourceManager {
        
        public static string GetString(string inputString)
        {
            return m_ResourceManager.GetString(inputString);
        }
        private static global::System.Resources.ResourceManager m_ResourceManager = new global::System.Resources.ResourceManager("Brimerel.Vanquish.Utils.Properties.Resources", global::System.Reflection.Assembly.GetExecutingAssembly());
    }
}
