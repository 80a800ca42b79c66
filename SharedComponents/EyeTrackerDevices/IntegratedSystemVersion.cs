namespace TobiiPeltemex.SharedComponents.EyeTrackerDevices
{
    /// <summary>
    /// The eye tracker models that have default mounting positions.
    /// </summary>
    public enum IntegratedSystemVersion
    {
        Unknown = 0,
        ITX30,
        ITX40,
        TX60,
        Tx96Or120Mown
    }
}
