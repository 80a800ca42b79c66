/*
 * Collects registration details (names, e-mail, mail opt-in and user category), loads them from
 * the registration settings file on entering and writes them back on leaving or confirmed cancel.
 * Writes are skipped when nothing changed. Text fields are trimmed on every set and reset their
 * validation flag, and ValidateForm switches every flag on and computes IsFormValid through the
 * IDataErrorInfo indexer. Fields this page does not edit are carried over from the last loaded or
 * saved settings, kept in _registrationSettings.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using Tobii.ISConfig.Common.LocalizedResources;
using Tobii.ISConfig.Common.Services;
using Tobii.ISConfig.Common.Utilities;
using Tobii.ISConfig.Common.Utilities.TecSdk;
using Tobii.ISConfig.Common.Utilities.Setting;
using Tobii.PCEye.ConfigurationGuide.Presentation.ViewModels.GuideViewModels.Validators;

namespace Tobii.PCEye.ConfigurationGuide.Presentation.ViewModels.GuideViewModels
{
    /// <summary>
    /// The user registration page.
    /// </summary>
    public class RegistrationViewModel : ConfigurationGuideViewModel, IDataErrorInfo
    {
        /// <summary>
        /// Stored in UserCategory; on load only an exact match with this value marks a primary
        /// user, and any other non-empty value marks a caregiver.
        /// </summary>
        private const string EndUserUserCategoryDefinition = "End user";
        private const string AssistantUserCategoryDefinition = "Assistant";
        private readonly ITecSdkProvider _provider;
        private string _firstName;
        private string _lastName;
        private string _email;
        private bool _mailNotification;
        private bool _isPrimaryUser;
        /// <summary>
        /// Each flag is cleared whenever its field is set and only turned on again by ValidateForm.
        /// </summary>
        private bool _isFirstNameValidationEnabled, _isLastNameValidationEnabled, _isEmailValidationEnabled;

        /// <summary>
        /// The last loaded or saved snapshot, used by SaveSettings to detect changes and by
        /// CreateSettings to copy the fields this page doesn't show.
        /// </summary>
        private RegistrationSettings _registrationSettings;

        /// <summary>
        /// Gets the heading for the page.
        /// </summary>
        public override string Heading
        {
            get { return GetTranslation("ConfigurationGuide_Registration_Title"); }
        }

        /// <summary>
        /// Gets or sets the first name.
        /// </summary>
        public string FirstName
        {
            get { return _firstName; }
            set
            {
                // The raw value is stored first and then trimmed, so " Ann " becomes "Ann" while
                // null stays null.
                _firstName = value;                
                IsFirstNameValidationEnabled = false;
                if (_firstName != null)
                {
                    _firstName = _firstName.Trim();
                }
                NotifyPropertyChanged(() => FirstName);
            }
        }

        public bool IsFirstNameValidationEnabled
        {
            get { return _isFirstNameValidationEnabled; }
            set
            {
                if (value == _isFirstNameValidationEnabled) { return; }
                _isFirstNameValidationEnabled = value;
                NotifyPropertyChanged(() => IsFirstNameValidationEnabled);
            }
        }

        /// <summary>
        /// Gets or sets the last name.
        /// </summary>
        public string LastName
        {
            get { return _lastName; }
            set
            {
                _lastName = value;
                IsLastNameValidationEnabled = false;
                if (_lastName != null)
                {
                    _lastName = _lastName.Trim();
                }
                NotifyPropertyChanged(() => LastName);
            }
        }

        public bool IsLastNameValidationEnabled
        {
            get { return _isLastNameValidationEnabled; }
            set
            {
                if (value == _isLastNameValidationEnabled) { return; }
                _isLastNameValidationEnabled = value;
                NotifyPropertyChanged(() => IsLastNameValidationEnabled);
            }
        }

        public string Email
        {
            get { return _email; }
            set
            {
                _email = value;
                IsEmailValidationEnabled = false;
                if (_email != null)
                {
                    _email = _email.Trim();
                }
                NotifyPropertyChanged(() => Email);
            }
        }

        public bool IsEmailValidationEnabled
        {
            get { return _isEmailValidationEnabled; }
            set
            {
                if (value == _isEmailValidationEnabled) { return; }
                _isEmailValidationEnabled = value;
                NotifyPropertyChanged(() => IsEmailValidationEnabled);
            }
        }


        /// <summary>
        /// Gets or sets if the user is a primary user.
        /// </summary>
        public bool IsPrimaryUser
        {
            get { return _isPrimaryUser; }
            set
            {
                if (value == _isPrimaryUser) 
                { 
                    return;
                }
                _isPrimaryUser = value;
                NotifyPropertyChanged(() => IsPrimaryUser);
                // IsCaregiver is derived from IsPrimaryUser, so both are announced.
                NotifyPropertyChanged(() => IsCaregiver);
            }
        }

        /// <summary>
        /// Gets or sets if the user is a caregiver, i.e. not a primary user.
        /// </summary>
        public bool IsCaregiver
        {
            get { return !IsPrimaryUser; }
            set { IsPrimaryUser = !value; }
        }


        /// <summary>
        /// Gets or sets if the user wants to recieve mail notifications.
        /// </summary>
        public bool MailNotification
        {
            get { return _mailNotification; }
            set
            {
                _mailNotification = value;
                NotifyPropertyChanged(() => MailNotification);
                // Email is re-announced because its validation rule depends on whether mail
                // notifications are wanted.
                NotifyPropertyChanged(() => Email);
            }
        }


        /// <summary>
        /// Constructor
        /// </summary>
        public RegistrationViewModel(ILocalizedResources localizedResources, IDialogService dialogService, ITecSdkProvider provider)
            : base(localizedResources, dialogService)
        {
            _registrationSettings = new RegistrationSettings();

            _provider = provider;

            // Loads from a fresh default RegistrationSettings; the setters run and raise their
            // notifications.
            UpdatePropertiesFromSettings(_registrationSettings);

            // The page is marked valid from the start, so it doesn't wait on the form.
            IsValid = true;
        }

        protected override void EnterOverride(bool firstTime)
        {
            // Validation is turned off before loading, so values read from file show no errors
            // until ValidateForm runs.
            EnableValidation(false);
            LoadSettings();
        }

        protected override void LeaveOverride(bool exit)
        {
            // Runs on every leave, forward, back or exit; SaveSettings skips the write when
            // nothing changed.
            SaveSettings();
        }

        public override bool RequestCancel()
        {
            // Settings are saved only when the user confirms closing in the dialog.
            bool retVal = base.RequestCancel();
            if (retVal) // if actually canceled
            {
                // save info even if user clicks cancel
                SaveSettings();
            }
            return retVal;
        }

        #region IDataErrorInfo Members

        public string this[string columnName]
        {

            get
            {
                // Only "Email" has a rule; any other name, including "FirstName" and "LastName",
                // returns null, meaning no error.
                switch (columnName)
                {
                        case "Email":
                            // The e-mail is checked when notifications are wanted or when some
                            // text is entered, so an empty address with notifications off passes.
                            if (_mailNotification || !string.IsNullOrEmpty(Email)) { 
                                return ValidateRules(new[] { new EmailValidator() }, Email, "ConfigurationGuide_Register_EmailValidation"); 
                            }
                    break;
                }
                return null;
            }
        }

        public string Error
        {
            get
            {
                // Always empty, so there is no object-level error.
                return String.Empty;
            }
        }

        #endregion

        public override void ValidateForm()
        {
            EnableValidation(true);
            string[] validatedParameters = { "FirstName", "LastName", "Email" };
            // True only when each listed name yields a null or empty message.
            IsFormValid = validatedParameters.All(s => String.IsNullOrEmpty(this[s]));
        }

        private string ValidateRules(IEnumerable<IValidator> validators, string value, string resourceKey)
        {
            // All validators must pass; an empty validator list counts as valid.
            bool valid = validators.All(validator => validator.Validate(value));
            return valid ? null : GetTranslation(resourceKey);
        }

        private void EnableValidation(bool enable)
        {
            IsFirstNameValidationEnabled = enable;
            IsLastNameValidationEnabled = enable;
            IsEmailValidationEnabled = enable;
        }

        private Tobii.ISConfig.TecSDK.Common.ITecSdk TecSdk { get { return _provider.TecSdk; } }

        private void LoadSettings()
        {
            _registrationSettings = RegistrationSettingsHelper.TryGetSettings(NameHelper.ConfigurationGuideSettingsFolderName, NameHelper.Files.RegistrationSettingsFileName, new RegistrationSettings());
            UpdatePropertiesFromSettings(_registrationSettings);
        }

        private void UpdatePropertiesFromSettings(RegistrationSettings settings)
        {
            FirstName = settings.FirstName;
            LastName = settings.LastName;
            Email = settings.EMailAddress;
            MailNotification = !settings.EMailOptOut;

            // An empty category leaves IsPrimaryUser as it is, which on a first load is false,
            // meaning caregiver.
            if (!string.IsNullOrEmpty(settings.UserCategory))
            {
                IsPrimaryUser = (settings.UserCategory == EndUserUserCategoryDefinition);
            }
        }

        private void SaveSettings()
        {
            var registrationSettings = CreateSettings();
            // When the new snapshot equals the stored one, nothing is written and the server flag
            // is left alone.
            if (registrationSettings.Equals(_registrationSettings)) { return; }
            // Cleared only after the equality check, because CreateSettings copies the old flag
            // and would otherwise make every comparison differ.
            registrationSettings.SettingsAreUpdatedOnVipServer = false;
            RegistrationSettingsHelper.SaveSettings(registrationSettings, NameHelper.ConfigurationGuideSettingsFolderName, NameHelper.Files.RegistrationSettingsFileName);
            // The written settings become the snapshot for later comparisons and for
            // CreateSettings.
            _registrationSettings = registrationSettings;
        }

        private RegistrationSettings CreateSettings()
        {
            string userCategory = string.Empty;
            if (IsPrimaryUser || IsCaregiver)
            {
                // Yields "End user" when IsPrimaryUser is true and "Assistant" otherwise.
                userCategory = IsPrimaryUser ? EndUserUserCategoryDefinition : AssistantUserCategoryDefinition;
            }

            var serialNo = TecSdk.EyeTrackerSerialNumber;

            // When the tracker reports no serial number, the one already stored is kept.
            if (string.IsNullOrEmpty(serialNo))
            {
                serialNo = _registrationSettings.DeviceSerialNumber;
            }

            return new RegistrationSettings {
                FirstName = FirstName,
                LastName = LastName,
                EMailAddress = Email,
                EMailOptOut = !MailNotification,
                Id = _registrationSettings.Id,
                DeviceSerialNumber = serialNo,
                CultureString = _registrationSettings.CultureString,
                SettingsAreUpdatedOnVipServer = _registrationSettings.SettingsAreUpdatedOnVipServer,
                LeadSource = _registrationSettings.LeadSource,
                Guid = _registrationSettings.Guid,
                UserCategory = userCategory
            };
        }
    }
}
