using System.ComponentModel;
using System.Linq.Expressions;
using Ninject;
using Tobii.ISConfig.Common.LocalizedResources;
using Tobii.ISConfig.Common.Services;

namespace Tobii.PCEye.ConfigurationGuide.Presentation.ViewModels.GuideViewModels
{
    /// <summary>
    /// The config guide page for the screen size step.
    /// </summary>
    public class DisplayViewModel : ConfigurationGuideViewModel
    {
        private ScreenSizeViewModel _screenSizeViewModel;
    
        /// <summary>
        /// Constructor
        /// </summary>
        public DisplayViewModel(ILocalizedResources localizedResources, IDialogService dialogService) : base(localizedResources, dialogService)
        {
        }

        /// <summary>
        /// Gets the heading for the page.
        /// </summary>
        public override string Heading
        {
            get { return GetTranslation("ConfigurationGuide_ScreenSize_Title"); }
        }

        /// <summary>
        /// Gets or sets the view model for manual screen size entry.
        /// </summary>
        [Inject]
        public ManualScreenSizeViewModel ManualScreenSizeViewModel { get; set; }

        /// <summary>
        /// Gets or sets the view model for known screen sizes.
        /// </summary>
        [Inject]
        public KnownScreenSizeViewModel KnownScreenSizeViewModel { get; set; }
        
        /// <summary>
        /// Gets or sets the current view model for screen sizes.
        /// </summary>
        public ScreenSizeViewModel ScreenSizeViewModel
        {
            get { return _screenSizeViewModel; }
            set
            {
                // Take care to unwire property changed handler.
                if (_screenSizeViewModel != null)
                {
                    _screenSizeViewModel.PropertyChanged -= ScreenSizeViewModelPropertyChanged;
                }
                _screenSizeViewModel = value;
                if (_screenSizeViewModel != null)
                {
                    IsValid = _screenSizeViewModel.HasValidMeasurements;
                    _screenSizeViewModel.PropertyChanged += ScreenSizeViewModelPropertyChanged;
                }
                NotifyPropertyChanged(() => ScreenSizeViewModel);
            }
        }

        /// <summary>
        /// Handler for entering the page.
        /// </summary>
        /// <param name="firstTime"></param>
        protected override void EnterOverride(bool firstTime)
        {
            KnownScreenSizeViewModel.Initialize();
            KnownScreenSizeViewModel.DiscardKnownScreenSize += DiscardKnownScreenSize;
            if (KnownScreenSizeViewModel.IsDeviceDetected)
            {
                ScreenSizeViewModel = KnownScreenSizeViewModel;
            }
            else
            {
                ScreenSizeViewModel = ManualScreenSizeViewModel;
            }
        }

        /// <summary>
        /// Handler for leaving the page.
        /// </summary>
        /// <param name="exit"></param>
        protected override void LeaveOverride(bool exit)
        {
            ScreenSizeViewModel.OnLeave();
            KnownScreenSizeViewModel.DiscardKnownScreenSize -= DiscardKnownScreenSize;
            ScreenSizeViewModel = null;
            base.LeaveOverride(exit);
        }

        /// <summary>
        /// Listens to property changes of the ScreenSizeViewModel.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The property changed event arguments.</param>
        private void ScreenSizeViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IsValid = _screenSizeViewModel.HasValidMeasurements;
        }

        private void DiscardKnownScreenSize(object sender, System.EventArgs e)
        {
            ScreenSizeViewModel = ManualScreenSizeViewModel;
        }
    }
}
