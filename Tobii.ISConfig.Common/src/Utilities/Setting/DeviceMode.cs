namespace Tobii.ISConfig.Common.Utilities.Setting
{
    /// <summary>
    /// A Enum containing the different device modes
    /// </summary>
    public enum DeviceMode
    {
        /// <summary>
        /// The current device mode is unknown
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// The go device mode
        /// </summary>
        Go,

        /// <summary>
        /// The Pro device mode
        /// </summary>
        Pro,

        /// <summary>
        /// The Explore device mode
        /// </summary>
        Explore,

        /// <summary>
        /// The Mini device mode
        /// </summary>
        Mini,

        /// <summary>
        /// The Mobile device mode
        /// </summary>
        Mobile,

        /// <summary>
        /// The Mobile Mini device mode
        /// </summary>
        MobileMini,

        /// <summary>
        /// The PC9 device mode
        /// </summary>
        PC9
    }
}
