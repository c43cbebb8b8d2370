/*
 * Serial transport contract covering connecting, sending a command with a value, reading blocks of
 * byte-array packets and requesting firmware. Streamed blocks are pushed through events, and
 * PushAllPackets is kept separate from PushNewData.
 */
using System;
using System.Collections.Generic;
using LorraTix.ELSD.Master.Common;

namespace LorraTix.ELSD.Master.DriverCore.Communication
{
    public interface ISerialCommunication
    {

        void StartStreamingData();
        void StopStreamingData();
        void StartAcquiringData();
        void StopAcquiringData();
        List<byte[]> GetFirmwareVersion();
        bool Connect();
        List<byte[]> ReadData();
        void Sendimmediate(Commands command, double value);
        void Disconnect();
        event Action ConnectionLoopError;
        event Action<List<byte[]>> PushNewData;
        event Action<List<byte[]>> PushAllPackets;
    }
}
