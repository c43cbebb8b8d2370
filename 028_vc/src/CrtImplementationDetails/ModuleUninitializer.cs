/*
 * Keeps a stack of cleanup handlers and runs them when the application domain unloads or the
 * process exits. The static constructor builds the single instance, whose constructor subscribes
 * SingletonDomainUnload to both events. AddHandler pushes handlers and SingletonDomainUnload
 * enumerates them, each holding one shared lock object.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Threading;

#nullable disable
namespace CrtImplementationDetails
{
  internal class ModuleUninitializer : Stack
  {
    private static object @lock;
    internal static ModuleUninitializer _ModuleUninitializer;

    [SecuritySafeCritical]
    internal void AddHandler(EventHandler handler)
    {
      bool lockTaken = false;
      RuntimeHelpers.PrepareConstrainedRegions();
      try
      {
        RuntimeHelpers.PrepareConstrainedRegions();
        Monitor.Enter(ModuleUninitializer.@lock, ref lockTaken);
        // Preparing the delegate now lets it run inside the constrained region at unload without
        // being compiled then.
        RuntimeHelpers.PrepareDelegate((Delegate) handler);
        this.Push((object) handler);
      }
      finally
      {
        if (lockTaken)
          Monitor.Exit(ModuleUninitializer.@lock);
      }
    }

    [SecurityCritical]
    static ModuleUninitializer()
    {
      // The lock is created before the singleton, so it exists by the time any caller reaches
      // AddHandler.
      ModuleUninitializer.@lock = new object();
      ModuleUninitializer._ModuleUninitializer = new ModuleUninitializer();
    }

    [SecuritySafeCritical]
    private ModuleUninitializer()
    {
      EventHandler eventHandler = new EventHandler(this.SingletonDomainUnload);
      AppDomain.CurrentDomain.DomainUnload += eventHandler;
      AppDomain.CurrentDomain.ProcessExit += eventHandler;
    }

    [SecurityCritical]
    [PrePrepareMethod]
    private void SingletonDomainUnload(object source, EventArgs arguments)
    {
      bool lockTaken = false;
      RuntimeHelpers.PrepareConstrainedRegions();
      try
      {
        RuntimeHelpers.PrepareConstrainedRegions();
        Monitor.Enter(ModuleUninitializer.@lock, ref lockTaken);
        IEnumerator enumerator = this.GetEnumerator();
        try
        {
          // Stack enumeration runs newest first: handlers added as A, B, C run as C, B, A and stay
          // on the stack. An exception from one skips the rest and propagates after the lock is
          // released.
          while (enumerator.MoveNext())
            ((EventHandler) enumerator.Current).Invoke(source, arguments);
        }
        finally
        {
          if (enumerator is IDisposable disposable)
            disposable.Dispose();
        }
      }
      finally
      {
        if (lockTaken)
          Monitor.Exit(ModuleUninitializer.@lock);
      }
    }
  }
}
