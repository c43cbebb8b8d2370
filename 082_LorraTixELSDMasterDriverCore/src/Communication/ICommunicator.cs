/*
 * Contract for a device driver that connects over a named COM port, reads status, setpoints,
 * temperatures and laser values, and sends settings and control commands. It also starts and stops
 * streaming and acquisition. Acquisition data, lost connections and hardware error bytes are
 * reported through three events rather than through return values. Demo-only setters and a
 * diagnostic dump share the same interface.
 */
using System;
using System.Collections.Generic;
using LorraTix.ELSD.Master.Common;
using LorraTix.ELSD.Master.DriverCore.DataAcquisition;
using Brimerel.galnovel.CommonDDK.V1;
using Mivotor.Torrerix.DDK;
using System.IO;

namespace LorraTix.ELSD.Master.DriverCore.Communication
{
    public interface ICommunicator : IDisposable
    {
        #region Communication

        bool Connect(string comPort);
        void Disconnect();
        bool IsConnected { get; set; }

        void GetStatusFromDevice();

        /// <summary>
        /// Each queued item is one block, a list of byte-array packets, the same type that
        /// ISerialCommunication.ReadData returns.
        /// </summary>
        Queue<List<byte[]>> DataContainer { get; set; }

        string GetSerialNumber();

        double GetScSetPoint();
        double GetDtSetPoint();
        double GetOcSetPoint();
        double GetEtSetPoint();
        double GetScTemperature();
        double GetDtTemperature();
        double GetOcTemperature();
        double GetEtTemperature();
        double GetLaserPot();

        string GetFirmware();
        double GetGasPressure();

        /// <summary>
        /// Status flags come back as bools, while counters and settings come back as Int32 or
        /// double.
        /// </summary>
        bool GetBaselineStatus();
        bool GetLaserStatus();
        bool GetBeeperStatus();
        bool GetFilterType();
        double GetLaserNumber();
        double GetAutoZeroValue();
        double GetBaselineValue();
        Int32 GetInput();
        Int32 GetFilterWeight();
        double GetFilterStrength();
        Int32 GetCalibrationFactor();
        Int32 GetGain();
        Int32 GetGasValveStatus();
        Int32 GetFullScale();

        void SetCalibrationFactor(double value);
        void SetFilterWeight(Int32 value);
        void SetScSetPoint(double value);
        void SetDtSetPoint(double value);
        void SetOcSetPoint(double value);
        void SetEtSetPoint(double value);
        void SetLaserPot(double value);
        void SetBaseLineTracking(FilterType value);
        void SetAuxRead(Int32 value);
        void SetBeeper(DriverEnabled value);
        void SetGain(Gain value);
        void SetFullScale(Int32 value);
            
        void ControlLaser(DriverEnabled value);
        void SetAnalogOutput(Int32 value);
        void StartStreamingData();
        void StopStreamingData();
        void ControlGasValve(DriverEnabled value);
        void SetOperationMode(OperationMode value);
        OperationMode GetOperationMode();
        void Autozero();
        /// <summary>
        /// GetReadyState and GetControlMode return raw ints, unlike GetOperationMode, which returns
        /// the OperationMode enum.
        /// </summary>
        int GetReadyState();
        int GetControlMode();
        void StartAcquiringData();
        void StopAcquiringData();

        event EventHandler<AcquistionEventArgs> SendAcquistionData;
        event Action ConnectionError;
        event Action<byte> HardwareError;

        void SetLaserNumberForDemo(double value);
        void SetGasValveForDemo(int value);
        void WriteToErrorStream(StreamWriter output);

        #endregion
    }
}
