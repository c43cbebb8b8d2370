using System;

namespace Mivotor.Torrerix.Common.Services
{
    /// <summary>
    /// The caller may not start, stop or reconfigure a Windows service.
    /// </summary>
    public class ServiceControllerAccessDeniedException : Exception
    {
        public ServiceControllerAccessDeniedException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
