namespace Tobii.PCEye.ConfigurationGuide.Presentation.ViewModels
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using ConfigurationGuide.Presentation.ViewModels.GuideViewModels;
    using ISConfig.Common.Utilities;
    using ISConfig.Common.ViewModel;
    using DisplayNotification = ConfigurationGuide.Presentation.ViewModels.GuideViewModels.DisplayNotification;

    #endregion

    /// <summary>
    /// Wraps a Length class, to provide easily subscribed notification and validation of content.
    /// </summary>
    public class MeasureViewModel : ViewModelBase, IDataErrorInfo
    {
        private readonly ISet<DisplayNotification> _measureValidationErrors = new SortedSet<DisplayNotification>();
        private readonly ISet<DisplayNotification> _fractionValidationErrors = new SortedSet<DisplayNotification>();
        private readonly ManualScreenSizeViewModel _parentViewModel;

        private ISet<DisplayNotification> _validationErrors;
        private double _lineLength;
        private string _measure = string.Empty;
        private string _fractions = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="MeasureViewModel"/> class.
        /// </summary>
        /// <param name="parentViewModel">The parent view model.</param>
        public MeasureViewModel(ManualScreenSizeViewModel parentViewModel)
        {
            _parentViewModel = parentViewModel;
            _parentViewModel.PropertyChanged += ParentPropertyChanged;
            MeasurementUnits = _parentViewModel.MeasurementAndPresentationUnit;
        }

        /// <summary>
        /// Gets or sets the unit that the current system uses.
        /// </summary>
        public MeasurementUnits MeasurementUnits { get; private set; }

        /// <summary>
        /// Gets or sets the measure.
        /// </summary>
        public string Measure
        {
            get
            {
                return _measure;
            }

            set
            {
                if (value == _measure)
                {
                    return;
                }
                _measure = value;
                LineLength = GetLineInMillimeters();
                NotifyPropertyChanged(() => Measure);
            }
        }

        /// <summary>
        /// Gets or sets the fractions.
        /// </summary>
        public string Fractions
        {
            get
            {
                return _fractions;
            }

            set
            {
                if (value == _fractions)
                {
                    return;
                }
                _fractions = value;
                LineLength = GetLineInMillimeters();
                NotifyPropertyChanged(() => Fractions);
            }
        }

        /// <summary>
        /// Gets the length of the line in millimeters.
        /// </summary>
        public double LineLength
        {
            get { return _lineLength; }
            private set
            {
                _lineLength = value;
                NotifyPropertyChanged(() => LineLength);
            }
        }

        /// <summary>
        /// Gets an error message if any.
        /// </summary>
        public string Error
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Gets an error message indicating what is wrong with this object for the property with the specified name.
        /// </summary>
        /// <param name="columnName">The columnName.</param>
        /// <returns>All errors.</returns>
        public string this[string columnName]
        {
            get
            {
                if (columnName == "Measure")
                {
                    ValidateMeasure();
                    return _measureValidationErrors.Any() ? "Failed" : null;
                }
                if (columnName == "Fractions")
                {
                    ValidateFractions();
                    return _fractionValidationErrors.Any() ? "Failed" : null;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets a set of all validation errors.
        /// </summary>
        public ISet<DisplayNotification> ValidationErrors
        {
            get
            {
                return _validationErrors ?? (_validationErrors = CreateValidationErrors());
            }
        }

        /// <summary>
        /// Forces a validation and returns the validity of the current input as a boolean.
        /// </summary>
        /// <returns>A boolean indicating the validity of the current input.</returns>
        public bool Validate()
        {
            if (ValidationErrors.Any())
            {
                return false;
            }
            if (MeasurementUnits == MeasurementUnits.Imperial)
            {
                if (string.IsNullOrEmpty(Fractions))
                {
                    Fractions = "0";
                }
                return MonitorSizeUtilities.ValidateStringAsMeasure(Measure) && MonitorSizeUtilities.ValidateStringAsMeasure(Fractions);
            }
            return MonitorSizeUtilities.ValidateStringAsMeasure(Measure);
        }

        /// <summary>
        /// Calculates length of this line in millimeters.
        /// </summary>
        /// <returns>The length of the line.</returns>
        private double GetLineInMillimeters()
        {
            double metric;
            MonitorSizeUtilities.TryParseDouble(Measure, out metric);

            if (MeasurementUnits == MeasurementUnits.Metric)
            {
                metric = MonitorSizeUtilities.ConvertCentimetersToBaseUnit(metric);
            }
            else
            {
                double fraction;
                MonitorSizeUtilities.TryParseDouble(Fractions, out fraction);
                metric = MonitorSizeUtilities.ConvertInchesToBaseUnit(metric + (fraction / 16));
            }
            return metric;
        }

        /// <summary>
        /// Eventhandler in case of parent property change.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The PropertyChangedEventArgs instance containing the event data.</param>
        private void ParentPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "MeasurementAndPresentationUnit")
            {
                //// Reset measure to work with new units
                Measure = string.Empty;
                Fractions = string.Empty;

                MeasurementUnits = _parentViewModel.MeasurementAndPresentationUnit;
                _fractionValidationErrors.Clear();
                ValidateInput();
                LineLength = GetLineInMillimeters();
                NotifyPropertyChanged(() => MeasurementUnits);
            }
        }

        private ISet<DisplayNotification> CreateValidationErrors()
        {
            var errors = new SortedSet<DisplayNotification>();
            errors.UnionWith(_measureValidationErrors);
            errors.UnionWith(_fractionValidationErrors);
            return errors;
        }

        private void ValidateInput()
        {
            ValidateMeasure();
            ValidateFractions();
        }

        private void ValidateMeasure()
        {
            ValidateRules(Measure, _measureValidationErrors, _fractionValidationErrors);
        }

        private void ValidateFractions()
        {
            if (MeasurementUnits == MeasurementUnits.Imperial)
            {
                ValidateRules(Fractions, _fractionValidationErrors, _measureValidationErrors);
            }
        }

        private void ValidateRules(string measure, ISet<DisplayNotification> notifications, ICollection<DisplayNotification> otherNotifications)
        {
            if (measure == null)
            {
                return;
            }
            if (ValidateRule(() => !measure.Contains(","), DisplayNotification.IncorrectDecimalSeparator, notifications, otherNotifications)
                | ValidateRule(() =>
                                string.IsNullOrWhiteSpace(measure) || MonitorSizeUtilities.ValidateStringAsMeasure(measure), DisplayNotification.MissingData, notifications, otherNotifications))
            {
                _validationErrors = CreateValidationErrors();
                NotifyPropertyChanged(() => ValidationErrors);
            }
        }

        private static bool ValidateRule(Func<bool> validator, DisplayNotification notification, ISet<DisplayNotification> collection, ICollection<DisplayNotification> otherNotifications)
        {
            return (!validator() ? collection.Add(notification) : collection.Remove(notification)) && !otherNotifications.Contains(notification);
        }
    }
}
