/*
 * Stores an eye tracker serial number as a data contract and compares settings by that serial
 * alone.
 */
using System;
using System.Runtime.Serialization;

namespace Tobii.ISConfig.Common.Utilities.Setting
{
    [DataContract(Namespace = "")]
    public class EyeTrackerSettings : IEquatable<EyeTrackerSettings>
    {
        private string _eyeTrackerSerial;

        public EyeTrackerSettings()
        {
            SetDefaultValues(new StreamingContext());
        }

        public EyeTrackerSettings(string serial)
        {
            // The serial is stored as given, so a null serial stays null until it is replaced.
            _eyeTrackerSerial = serial;
        }

        #region Public properties

        [DataMember(Order = 0)]
        public string SerialNumber
        {
            get { return _eyeTrackerSerial; }
            set { _eyeTrackerSerial = value; }
        }

        #endregion

        #region Public Methods

        public bool Equals(EyeTrackerSettings other)
        {
            // Uses ordinal string equality; a null other gives false.
            return other != null && _eyeTrackerSerial == other._eyeTrackerSerial;
        }

        #endregion

        /// <summary>
        /// The serializer does not run the constructor, so this resets the serial to empty before
        /// the stored value is read; a file without SerialNumber leaves it empty.
        /// </summary>
        [OnDeserializing]
        private void SetDefaultValues(StreamingContext context)
        {
            _eyeTrackerSerial = string.Empty;
        }
    }
}
