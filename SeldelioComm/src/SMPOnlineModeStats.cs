using System;

namespace Seldelio.Comm
{
    /// <summary>
    /// Transfer statistics of an online session (rates in bytes per second, times in ms).
    /// </summary>
    public class SMPOnlineModeStats
    {
        public uint averageDataRate;
        public uint channelCounter;
        public uint dataLength;
        public uint dataRate;
        public uint deltaTime;
        public uint maxDataRate;
        public uint maxInterval;
        public uint maxTime;
        public uint measurementsCounter;
        public uint minInterval;
        public TimeSpan runningTime;
    }
}
