/*
 * Starts and stops signal refreshing, announcing updates through SendSignalToSymbolTable.
 */
using System;

namespace LorraTix.ELSD.Master.DriverCore.DataAcquisition
{
    public interface ISignalRefresher
    {
        void StartRefreshingSignal();
        void StopRefreshingSignal();
        event EventHandler SendSignalToSymbolTable; 
        
    }
}
