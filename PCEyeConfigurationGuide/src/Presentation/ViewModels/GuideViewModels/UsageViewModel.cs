using System.ComponentModel;
using System.Linq.Expressions;
using Ninject;
using Tobii.ISConfig.Common.LocalizedResources;
using Tobii.ISConfig.Common.Services;

namespace Tobii.PCEye.ConfigurationGuide.Presentation.ViewModels.GuideViewModels
{
    /// <summary>
    /// Configuration guide view model for screen selection.
    /// </summary>
    public class UsageViewModel : ConfigurationGuideViewModel
    {
        private bool _isMonitorSelectionEnabled;    // Whether model.MonitorSelection should be visible.
        private bool _isSwitchUseVisibleEnabled;
        private bool _isAutoStartWindowsControlEnabled;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="localizedResources">Localized resources service.</param>
        /// <param name="dialogService">A dialog service.</param>
        public UsageViewModel(ILocalizedResources localizedResources, IDialogService dialogService) : base(localizedResources, dialogService)
        {
            IsValid = true;
        }

        /// <summary>
        /// Gets the heading for the page.
        /// </summary>
        public override string Heading
        {
            get { return GetTranslation("ConfigurationGuide_Setup_Title"); }
        }

        /// <summary>
        /// Gets or sets the monitor selection view model.
        /// </summary>
        [Inject]
        public MonitorSelectionViewModel MonitorSelection { get; set; }

        /// <summary>
        /// Gets or sets whether the monitor selection should be visible.
        /// </summary>
        public bool IsMonitorSelectionEnabled
        {
            get { return _isMonitorSelectionEnabled; }
            set
            {
                if (value == _isMonitorSelectionEnabled)
                {
                    return;
                }

                _isMonitorSelectionEnabled = value;
                NotifyPropertyChanged(() => IsMonitorSelectionEnabled);
            }
        }

        /// <summary>
        /// Gets or sets the switch use view model.
        /// </summary>
        [Inject]
        public SwitchUseViewModel SwitchUse { get; set; }
        
        /// <summary>
        /// Gets or sets whether the switch use selection should be visible.
        /// </summary>
        public bool IsSwitchUseEnabled
        {
            get { return _isSwitchUseVisibleEnabled; }
            set
            {
                if (value == _isSwitchUseVisibleEnabled) { return; }
                _isSwitchUseVisibleEnabled = value;
                NotifyPropertyChanged(() => IsSwitchUseEnabled);
            }
        }

        /// <summary>
        /// Gets or sets the auto start Windows Control view model.
        /// </summary>
        [Inject]
        public AutoStartWindowsControlViewModel AutoStartWindowsControl { get; set; }

        /// <summary>
        /// Gets or sets whether the auto start Windows Control selection should be visible.
        /// </summary>
        public bool IsAutoStartWindowsControlEnabled
        {
            get { return _isAutoStartWindowsControlEnabled; }
            set
            {
                if (value == _isAutoStartWindowsControlEnabled) { return; }
                _isAutoStartWindowsControlEnabled = value;
                NotifyPropertyChanged(() => IsAutoStartWindowsControlEnabled);
            }
        }

        /// <summary>
        /// Handler for navigation entering this page.
        /// </summary> 
        protected override void EnterOverride(bool firstTime)
        {
            IsMonitorSelectionEnabled = true;
            if (IsMonitorSelectionEnabled)
            {
                IsValid = MonitorSelection.IsPrimaryMonitorSelected;
                MonitorSelection.PropertyChanged += MonitorSelectionPropertyChanged;
                MonitorSelection.Activate();
            }

            IsSwitchUseEnabled = true;
            IsAutoStartWindowsControlEnabled = true;
        }

        /// <summary>
        /// Handler for navigation leaving this page.
        /// </summary>
        protected override void LeaveOverride(bool exit)
        {
            if (IsMonitorSelectionEnabled)
            {
                MonitorSelection.PropertyChanged -= MonitorSelectionPropertyChanged;
                MonitorSelection.SaveSettings();
                MonitorSelection.Deactivate();
            }
        }

        /// <summary>
        /// Handler for changes to the monitor selection.
        /// </summary>
        /// <param name="sender">The object which sent the event, i.e. the monitor selection.</param>
        /// <param name="e">The property changed event arguments.</param>
        private void MonitorSelectionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(MemberExpressionToString(() => MonitorSelection.IsPrimaryMonitorSelected)))
            {
                IsValid = MonitorSelection.IsPrimaryMonitorSelected;
            }
        }
    }
}
