using System;

namespace LorraTix.ELSD.Common
{
    public static class SafeDispose
    {
        /// <summary>
        /// Disposes the object if there is one; a failure while disposing is not passed on.
        /// </summary>
        public static void SafelyDisposeOf(this IDisposable disposable)
        {
            if (disposable == null)
                return;
            try
            {
                disposable.Dispose();
            }
            catch (Exception)
            {
            }
        }
    }
}
