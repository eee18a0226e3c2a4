using System;

namespace Seldelio.Comm
{
    /// <summary>
    /// Online measurement: start streams the device's values to the delegate every interval until
    /// stop is called.
    /// </summary>
    public interface IOnlineMode
    {
        void start(TimeSpan interval, OnlineModeDelegate onlineModeDelegate);

        void stop();
    }
}
