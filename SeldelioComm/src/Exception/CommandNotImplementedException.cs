/*
 * Exception type with no message or data of its own, created only through its parameterless
 * constructor.
 */
using System;

namespace Seldelio.Comm.Exception
{
    public class CommandNotImplementedException : System.Exception
  {
    // Constructors

    public CommandNotImplementedException() : base()
    {
      
    }
  }
}
