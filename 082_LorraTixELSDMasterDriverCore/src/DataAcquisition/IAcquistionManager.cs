/*
 * Acquisition contract with one start method per channel (signal, four temperatures and pressure),
 * each taking an initial time, plus a single stop.
 */
namespace LorraTix.ELSD.Master.DriverCore.DataAcquisition
{
    public interface IAcquistionManager
    {
        void StartSignalAcquisition(double initialTime);
        void StartEtTempAcquisition(double initialTime);
        void StartOcTempAcquisition(double initialTime);
        void StartDtTempAcquisition(double initialTime);
        void StartScTempAcquistion(double initialTime);
        void StartPressureAcquisition(double initialTime);
        void StopAcquistion();
        void InitialiseSymbolTableEvents();
    }
}
