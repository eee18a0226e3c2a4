namespace Seldelio.Comm
{
    /// <summary>
    /// Production mode, entered with DeviceMode.ProductionMode.
    /// </summary>
    public interface IProductionMode : IDeviceMode
    {
    }
}
