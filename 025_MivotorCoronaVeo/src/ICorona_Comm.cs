/*
 * Declares a disposable communication contract: attaching to a Driver, connecting, sending
 * commands keyed by a string id with an optional int or string value, getting string replies
 * through out parameters, and starting or stopping channels.
 */
using CmSymbols;
using System;

#nullable disable
namespace Mivotor.CoronaVeo;

internal interface ICorona_Comm : IDisposable
{
  void Attach(Driver drv);

  void Detach();

  void Connect();

  void Disconnect();

  void Send(string id);

  void Send(string id, int value);

  void Send(string id, string value);

  void SendReceive(string id, out string reply);

  void SendReceive(string id, int value, out string reply);

  bool Connected();

  void SendProgNoWaitForResponse(string id);

  void GetProgEventMessage(out string msg);

  void StartChannel(object channel);

  void StopChannel(object channel);

  int DemoOffsetMs();

  string LastID();
}
