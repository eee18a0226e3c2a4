namespace Seldelio.Comm
{
    /// <summary>
    /// The transports DeviceManager.getConnectedDevices searches.
    /// </summary>
    public enum CommunicationType
    {
        usb,
        ethernet,
        all
    }
}
