namespace Fenvevo.Device.Services.DeviceSettings
{
    /// <summary>
    /// Device generation of a model (conf/DeviceModels.xml); Unknown for a model the data file does not know.
    /// </summary>
    public enum DeviceGeneration
    {
        Unknown,
        WC2,
        WC3,
        GDI3
    }
}
