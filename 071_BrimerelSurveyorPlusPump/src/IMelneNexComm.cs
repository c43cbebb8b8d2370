/*
 * Defines the communication contract used by MelneNexDriver. When the driver connects, it picks
 * either MelneNexCommEmulator or MelneNexComm as this interface, and it calls Close on disconnect
 * or error. Nullable results let an implementation report a reading as absent instead of supplying
 * a number.
 */
namespace Brimerel.SurveyorPlus.Pump
{
    using System;

    public interface IMelneNexComm
    {
        /// <summary>
        /// Both limits are passed by ref, so the caller provides variables that the implementation
        /// may overwrite.
        /// </summary>
        void GetPressureLimits(ref double LowCutOffBar, ref double HighCutOffBar);

		void SetPressureLimits(double LowCutOffBar, double HighCutOffBar);

        System.Nullable<double> OperationTime { get; }

        System.Nullable<double> LeftSealVolume { get; }

        System.Nullable<double> RightSealVolume { get; }

        System.Nullable<double> PurgeTime { get; }

        System.Nullable<int> PurgeValve { get; }

        System.Nullable<double> Compressibility { get; }

        string PumpFirmwareVersion { get; }

        string ConverterFirmwareVersion { get; }

        double FlowMlPerMin { get; set; }

        void Close();

        /// <summary>
        /// The three bool flags travel alongside the three values, so each of B, C and D can be
        /// sent or left out independently.
        /// </summary>
        bool SetProportions(double B, double C, double D, bool SetB, bool SetC, bool SetD);

        void GetWellness();

        void GetRunTimeData(
            out bool bErrorCondition,
            out double dRunTime,
            out System.Nullable<double> dFlow,
            out System.Nullable<double> dPressure,
            out System.Nullable<double> dA,
            out System.Nullable<double> dB,
            out System.Nullable<double> dC,
            out System.Nullable<double> dD);

        byte GetError();

        void ClearError();

        void PausePump();

        void ResumePump();

        void StopProgram();

        void Send(string command);

        void Download(byte[] binaryMethod);

        void ClearMethod();
    }
}
