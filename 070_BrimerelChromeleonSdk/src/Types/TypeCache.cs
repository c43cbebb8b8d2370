/*
 * Maps data-layer type objects to SDK type wrappers through one static cache whose keys are
 * compared with IdentityComparer. Field definitions and values call GetSdkWrapper as an extension
 * method to produce their CmType. The method handles numeric, string, date-time and
 * date-time-offset types, and throws SdkException for any other kind.
 */
namespace Brimerel.Torrerix.Sdk.Types
{
  using Mivotor.Torrerix.Common.DataTypes;
  using Brimerel.Torrerix.Sdk.Common;
  using Brimerel.Torrerix.Sdk.Interfaces.Common;
  using Brimerel.Torrerix.Sdk.Interfaces.Types;
  using Brimerel.Torrerix.Sdk.Properties;

  internal static class TypeCache
  {
    /// <summary>
    /// The single cache is shared by every caller for the life of the process.
    /// </summary>
    private static readonly ItemCache<IType, ITypeAdapter> s_TypeCache = new ItemCache<IType, ITypeAdapter>(new IdentityComparer());

 
    public static ITypeAdapter GetSdkWrapper(this IType type)
    {
      ITypeAdapter wrapper;
      bool typeFound = s_TypeCache.TryGetCachedItem(type, out wrapper);
      // Set only when a new wrapper was built, which tells the code below whether an existing
      // entry must be replaced.
      bool createAndRefreshCache = false;
      
      // Checks run in this order, so a type implementing several of these interfaces is wrapped as
      // the first one matched.
      if (type is Mivotor.Torrerix.Common.DataTypes.ITypeNumeric)
      {
        // When nothing was cached, wrapper is null and fails the test, forcing creation. A cached
        // wrapper of the wrong kind is also replaced: for example, if a TypeString was cached for
        // a type that is numeric, a new TypeNumeric is built.
        if (!(wrapper is Interfaces.Types.ITypeNumeric))
        {
          wrapper = new TypeNumeric((Mivotor.Torrerix.Common.DataTypes.ITypeNumeric)type);
          createAndRefreshCache = true;
        }
      }
      else if (type is Mivotor.Torrerix.Common.DataTypes.ITypeString)
      {
        if (!(wrapper is Interfaces.Types.ITypeString))
        {
          wrapper = new TypeString((Mivotor.Torrerix.Common.DataTypes.ITypeString)type);
          createAndRefreshCache = true;
        }
      }
      else if (type is Mivotor.Torrerix.Common.DataTypes.ITypeDateTime)
      {
        if (!(wrapper is Interfaces.Types.ITypeDateTime))
        {
          wrapper = new TypeDateTime((Mivotor.Torrerix.Common.DataTypes.ITypeDateTime)type);
          createAndRefreshCache = true;
        }
      }
      else if (type is Mivotor.Torrerix.Common.DataTypes.ITypeDateTimeOffset)
      {
        if (!(wrapper is Interfaces.Types.ITypeDateTimeOffset))
        {
          wrapper = new TypeDateTimeOffset((Mivotor.Torrerix.Common.DataTypes.ITypeDateTimeOffset)type);
          createAndRefreshCache = true;
        }
      }
      else
      {
        // Unsupported kinds throw before the cache is read from further or changed.
        throw new SdkException(ImplResources.InternalError);
      }

      // The first sighting of a type adds its wrapper.
      if(!typeFound)
      {
        s_TypeCache.AddItemToCache(type, wrapper);
      }
      else
      {
        // Reset the reference to make sure we don't have duplicates in the cache
        if(createAndRefreshCache)
        {
          // When a matching cached wrapper was reused, this branch is skipped and the cache is
          // left as it was.
          s_TypeCache.RemoveCachedItem(type);
          s_TypeCache.AddItemToCache(type, wrapper);
        }
      }
      return wrapper;
    }

  }
}
