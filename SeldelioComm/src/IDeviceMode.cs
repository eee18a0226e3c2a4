using System;

namespace Seldelio.Comm
{
    /// <summary>
    /// A mode entered with ISeldelioDevice.enterMode. Dispose ends its use; ISeldelioDevice.exitMode
    /// calls it.
    /// </summary>
    public interface IDeviceMode : IDisposable
    {
    }
}
