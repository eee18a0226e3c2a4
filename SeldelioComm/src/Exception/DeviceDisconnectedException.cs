/*
 * Exception type that can carry a message; CommandChannel throws it without one whenever a channel
 * call fails with NativeException.
 */
using System;

namespace Seldelio.Comm.Exception
{
    public class DeviceDisconnectedException : System.Exception
  {
    // Constructors
    public DeviceDisconnectedException() : base()
    {
    }

      public DeviceDisconnectedException(string error) : base(error)
      {
      }
  }
}
