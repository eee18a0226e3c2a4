namespace Seldelio.Comm
{
    /// <summary>
    /// The modes a device can be put into with ISeldelioDevice.enterMode.
    /// </summary>
    public enum DeviceMode
    {
        OnlineMode,
        ParameterMode,
        ProductionMode
    }
}
