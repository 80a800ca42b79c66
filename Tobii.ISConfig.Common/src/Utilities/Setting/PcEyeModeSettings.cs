/*
 * Persists the selected device mode as its enum name rather than its number. OnSerializing copies
 * the enum into a string member before writing, and OnDeserialized parses that string back after
 * reading.
 */
using System;
using System.Runtime.Serialization;

namespace Tobii.ISConfig.Common.Utilities.Setting
{
    [DataContract(Namespace = "")]
    public class PcEyeModeSettings : IEquatable<PcEyeModeSettings>
    {
        public PcEyeModeSettings()
        {
            SetDefaultValues();
        }

        public PcEyeModeSettings(DeviceMode deviceMode)
        {
            SelectedDeviceMode = deviceMode;
        }

        /// <summary>
        /// Gets or sets the selected device mode (form factor).
        /// </summary>
        [IgnoreDataMember]
        public DeviceMode SelectedDeviceMode { get; set; }

        /// <summary>
        /// Holds the text written to and read from the file under the element name
        /// SelectedDeviceMode, keeping the public enum property out of the contract.
        /// </summary>
        [DataMember(Order = 0, Name = "SelectedDeviceMode")]
        private string SerializedSelectedDeviceMode { get; set; }

        #region Public Methods

        public bool Equals(PcEyeModeSettings other)
        {
            // Only the device mode is compared.
            return SelectedDeviceMode == other.SelectedDeviceMode;
        }

        #endregion

        private void SetDefaultValues()
        {
            SelectedDeviceMode = DeviceMode.Unknown;
        }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            // Enum.Parse throws ArgumentException for a name that is not a DeviceMode member, for
            // an empty string and, through ArgumentNullException, for a missing element, so each
            // of these ends as Unknown.
            try
            {
                SelectedDeviceMode = (DeviceMode) Enum.Parse(typeof (DeviceMode), SerializedSelectedDeviceMode);
            }
            catch (ArgumentException)
            {
                // Serialized value invalid. Fall back to unknown mode.
                SelectedDeviceMode = DeviceMode.Unknown;
            }
        }

        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {
            SerializedSelectedDeviceMode = SelectedDeviceMode.ToString();
        }
    }
}
