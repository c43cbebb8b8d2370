/*
 * Stand-in for ecdusblib.dll, the native USB library through which the charged-aerosol detector drivers
 * (025, 056) reach their detectors. Neither the library nor a detector is on this machine. Mono maps
 * DllImport("ecdusblib.dll") to this library (see Mivotor.Corona.dll.config, Mivotor.CoronaVeo.dll.config).
 * It answers as the library does when no detector is plugged in: the device list is empty, no device is in
 * use, and opening, sending to or shutting down a device fails with status 1 (connection failed); event
 * queues are empty. Each call is reported, one line each, to the file named by ECDUSBLIB_LOG, or to
 * standard error.
 */
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>

static void report(const char *format, ...)
{
    const char *log = getenv("ECDUSBLIB_LOG");
    FILE *out = (log != NULL && *log != '\0') ? fopen(log, "a") : stderr;
    va_list args;
    if (out == NULL)
        return;
    va_start(args, format);
    fputs("ecdusblib: ", out);
    vfprintf(out, format, args);
    fputc('\n', out);
    va_end(args);
    if (out != stderr)
        fclose(out);
}

unsigned int GetDeviceList(int productID, int productID2, short *numDevices, short *idList, const char *fileName)
{
    report("GetDeviceList(0x%04X, 0x%04X): no device attached", productID, productID2);
    *numDevices = 0;
    return 0;
}

int DeviceIsInUse(short idUSB)
{
    return 0;
}

unsigned int InitializeDeviceConnectionByID(short idUSB, const char *fileName, int supportFirmwareDownload)
{
    report("InitializeDeviceConnectionByID(%d): no such device", idUSB);
    return 1;
}

unsigned int SendReceiveMsgPacket(const char *request, const char *expectedReply, char *reply, int replySize)
{
    report("SendReceiveMsgPacket(%s): not connected", request != NULL ? request : "");
    if (reply != NULL && replySize > 0)
        reply[0] = '\0';
    return 1;
}

unsigned int ShutdownDeviceConnection(short idUSB)
{
    return 1;
}

void GetEventMsgPacket(char *message, int size)
{
    if (message != NULL && size > 0)
        message[0] = '\0';
}

unsigned int SendProgMsgPacket(const char *request)
{
    report("SendProgMsgPacket(%s): not connected", request != NULL ? request : "");
    return 1;
}

void GetProgEventMsgPacket(char *message, int size)
{
    if (message != NULL && size > 0)
        message[0] = '\0';
}
