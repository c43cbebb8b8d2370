using System;
using Mivotor.Common.Utilities;

namespace Mivotor.Torrerix.DataVaultSetup;
/// <summary>
/// Container for distinguished task schedulers that are used in the background services of CM
/// and that need an own ItemCache. Adding or reste of the ItemCacheCache of the background task
/// are implemented using of static methods of <see cref="SetupItemCacheControl"/>
/// </summary>
internal class BackgroundItemCacheTaskSchedulers : IDisposable
{
    /// <summary>
    /// Setup new task schedulers for the data vault setup form. Note, that on disposing of task schedulers
    /// the background threads will be stopped and any running tasks will be lost.
    /// </summary>
    public BackgroundItemCacheTaskSchedulers()
    {
    }

    public SequentialTaskScheduler LocalDVTaskScheduler { get; private set; }

    public SequentialTaskScheduler MultiUserDVTaskScheduler { get; private set; }

    public void Create()
    {
        // Each scheduler gets its own name and its own item cache, so local and multi-user queries
        // never share a cache or a thread.
        LocalDVTaskScheduler = CreateTaskScheduler(nameof(LocalDVTaskScheduler));
        MultiUserDVTaskScheduler = CreateTaskScheduler(nameof(MultiUserDVTaskScheduler));
    }

    /// <summary>
    /// Both schedulers are replaced, so any task still queued on the old ones is lost.
    /// </summary>
    public void Reinitalize()
    {
        // The new cache gets set up when the background thread starts.
        Dispose();
        Create();
    }

    /// <summary>
    /// Safe to call repeatedly: each scheduler is disposed at most once and then cleared, so Create
    /// can follow.
    /// </summary>
    public void Dispose()
    {
        if (LocalDVTaskScheduler is not null)
        {
            LocalDVTaskScheduler.Dispose();
            LocalDVTaskScheduler = null;
        }
        if (MultiUserDVTaskScheduler is not null)
        {
            MultiUserDVTaskScheduler.Dispose();
            MultiUserDVTaskScheduler = null;
        }
    }

    /// <summary>
    /// Neither callback runs here: the cache is created inside the scheduler's context by its first
    /// task and released when the scheduler is disposed.
    /// </summary>
    private static SequentialTaskScheduler CreateTaskScheduler(string name)
    {
        // The Item Cache gets setup on first task and will be released on dispose.
        return new SequentialTaskScheduler(name, SetupItemCacheControl.CreateItemCache, SetupItemCacheControl.DisposeItemCache);
    }
}
