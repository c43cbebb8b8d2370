/*
 * Error handler contract: checks and clears errors, accepts hardware error bytes, and signals
 * acquisition aborts.
 */
using System;
using Mivotor.Torrerix.Symbols;

namespace LorraTix.ELSD.Master.DriverCore.ErrorHandling
{
    public interface IErrorHandler
    {
        event Action AbortAcquisition;
        void CheckForErrors();
        void ClearErrors(CommandEventArgs args);
        void OnHardwareError(byte errorCode);
    }
}
