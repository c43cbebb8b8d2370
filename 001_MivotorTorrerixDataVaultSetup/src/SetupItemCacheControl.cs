using Mivotor.Torrerix.Data;

namespace Mivotor.Torrerix.DataVaultSetup;
/// <summary>
/// These callbacks are handed to each SequentialTaskScheduler and run on its background thread, so
/// ItemCache.Current refers to that thread's cache.
/// </summary>
internal static class SetupItemCacheControl
{
    // IsItemCacheSetup is not thread static, because setup must run in context of the task scheduler.
    private static bool m_IsItemCacheSetup = true;

    public static void CreateItemCache()
    {
        ItemCache.Current = new ItemCache();
        ItemCache.IsSetup = m_IsItemCacheSetup;
    }

    public static void DisposeItemCache()
    {
        // Keep any ItemCache for this thread until we are ready to dispose this scheduler.
        var cache = ItemCache.Current;
        // Current may already be null if no task ever ran on the scheduler.
        cache?.Dispose();
        ItemCache.Current = null;
    }
}
