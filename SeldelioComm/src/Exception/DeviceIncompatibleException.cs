/*
 * Exception type that carries only a caller-supplied message string.
 */
using System;

namespace Seldelio.Comm.Exception
{
    public class DeviceIncompatibleException : System.Exception
    {
        public DeviceIncompatibleException(string error)
            : base(error)
        {
        }
    }
}
