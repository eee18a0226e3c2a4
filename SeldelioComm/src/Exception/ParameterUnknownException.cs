/*
 * Exception type with one parameterless constructor and no message.
 */
using System;

namespace Seldelio.Comm.Exception
{
    public class ParameterUnknownException : System.Exception
    {
        public ParameterUnknownException()
        {
        }
    }
}
