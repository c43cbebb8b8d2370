using System;
using System.Resources;

namespace Mivotor.Torrerix.DDK.IC.Common
{
    /// <summary>
    /// Common class which holds resources.
    /// </summary>
	public static class CommonResources
	{
        /// <summary>
        /// Get the resource value.
        /// </summary>
        /// <typeparam name="T">The type of the resource.</typeparam>
        /// <param name="resourcesType">The type of the resource.</param>
        /// <param name="name">The name of the resource.</param>
        /// <param name="value">The value of the resource, or default value if resource is not found.</param>
        /// <returns>True if success, otherwise false.</returns>
        public static bool TryGetResource<T>(ResourcesType resourcesType, string name, out T value)
        {
            // A null or empty name is rejected before any lookup, so a false result below only
            // ever means a missing or unreadable resource.
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("Passed resource name is either null or empty", name);
            }

            value = default(T);
            bool success = false;
            try
            {
                switch (resourcesType)
                {
                    case ResourcesType.Resources:
                        // The cast is not checked against the stored type: an entry of another
                        // type throws InvalidCastException, which the catch below does not handle.
                        value = (T)Properties.Resources.ResourceManager.GetObject(name);
                        success = (value != null);
                        break;
                    case ResourcesType.HelpId:
                        value = (T)Properties.HelpId.ResourceManager.GetObject(name);
                        success = (value != null);
                        break;
                    case ResourcesType.Error:
                        value = (T)Properties.Error.ResourceManager.GetObject(name);
                        success = (value != null);
                        break;
                    case ResourcesType.WellnessHelpId:
                        value = (T)Properties.WellnessHelpId.ResourceManager.GetObject(name);
                        success = (value != null);
                        break;
                    // Any other ResourcesType leaves success false and value at default(T).
                    default:
                        value = default(T);
                        break;
                }
            }
            catch (MissingManifestResourceException)
            {
                // A missing resource file gives the same result as a missing name: default(T) and
                // false.
                value = default(T);
            }
            return success;
        }
        /// <summary>
        /// Get the resource value.
        /// </summary>
        /// <typeparam name="T">The type of the resource.</typeparam>
        /// <param name="resourcesType">The type of the resource.</param>
        /// <param name="name">The name of the resource.</param>
        /// <returns>The value of the resource, or default value if resource is not found.</returns>
        public static T GetResource<T>(ResourcesType resourcesType, string name)
        {
            T resource;
            resource = default(T);
            // The success flag is dropped, so callers cannot tell a missing resource from a stored
            // default; for strings they get null.
            TryGetResource(resourcesType, name, out resource);
            return resource;
        }
	}
}
