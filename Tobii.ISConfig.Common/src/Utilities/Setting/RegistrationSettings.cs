/*
 * Holds a user's registration details and their related flags as a data contract. The
 * parameterless constructor and the deserialization callback share one set of defaults, so a new
 * object and one read from a file missing some members start from the same values.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Tobii.ISConfig.Common.Utilities.Setting
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Test code, dont bother")]
    [DataContract(Name = "RegistrationSettings", Namespace = "")]
    public class RegistrationSettings : IEquatable<RegistrationSettings>
    {
        public RegistrationSettings()
        {
            SetDefaultValues(new StreamingContext());
        }

        /// <summary>
        /// Flag to keep track of wheter settings are updated on the vip server or not.
        /// </summary>
        [DataMember(Order = 0)]
        public bool SettingsAreUpdatedOnVipServer { get; set; }

        [DataMember(Order = 1)]
        public long Id { get; set; }

        [DataMember(Order = 2)]
        public string FirstName { get; set; }

        [DataMember(Order = 3)]
        public string LastName { get; set; }

        [DataMember(Order = 4)]
        public string EMailAddress { get; set; }

        [DataMember(Order = 5)]
        public string DeviceSerialNumber { get; set; }

        [DataMember(Order = 6)]
        public string CultureString { get; set; }

        [DataMember(Order = 7)]
        public bool EMailOptOut { get; set; }

        [DataMember(Order = 8)]
        public string LeadSource { get; set; }

        [DataMember(Order = 9)]
        public string Guid { get; set; }

        [DataMember(Order = 10)]
        public string UserCategory { get; set; }

        #region Public Methods

        /// <summary>
        /// Compares Id, both names, e-mail, device serial, culture, opt-out, Guid and user
        /// category, using ordinal string equality; LeadSource and SettingsAreUpdatedOnVipServer do
        /// not affect the result. other must not be null, since its members are read directly.
        /// </summary>
        public bool Equals(RegistrationSettings other)
        {
            return Id == other.Id &&
                   FirstName == other.FirstName && 
                   LastName == other.LastName && 
                   EMailAddress == other.EMailAddress &&
                   DeviceSerialNumber == other.DeviceSerialNumber &&
                   CultureString == other.CultureString &&
                   EMailOptOut == other.EMailOptOut && 
                   Guid == other.Guid && 
                   UserCategory == other.UserCategory;
        }

        #endregion

        /// <summary>
        /// Runs before members are read during deserialization, because the serializer skips the
        /// constructor; any member absent from the file keeps the value set here.
        /// </summary>
        [OnDeserializing]
        private void SetDefaultValues(StreamingContext context)
        {
            Id = 0;
            FirstName = string.Empty;
            LastName = string.Empty;
            EMailAddress = string.Empty;
            DeviceSerialNumber = string.Empty;
            CultureString = string.Empty;
            // Opt-out is the default, so a record that never stored this flag reads as opted out.
            EMailOptOut = true;
            SettingsAreUpdatedOnVipServer = false;
            LeadSource = "PCEye User Registration"; // Part of Opt-In Campaign. Always same for now...
            Guid = string.Empty;
            UserCategory = string.Empty;
        }
    }
}
