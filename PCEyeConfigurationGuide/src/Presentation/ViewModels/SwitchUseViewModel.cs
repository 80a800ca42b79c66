/*
 * Holds the single yes/no choice of whether a switch is used, as a bindable property.
 */
using System.Diagnostics;
using Ninject;
using Tobii.ISConfig.Common.ViewModel;
using Tobii.ISConfig.Common.Utilities;
using Tobii.ISConfig.Common.Utilities.Setting;
using TobiiPeltemex.SharedComponents.Logging;

namespace Tobii.PCEye.ConfigurationGuide.Presentation.ViewModels
{
    public class SwitchUseViewModel : ViewModelBase
    {
        private bool _useSwitch;

        /// <summary>
        /// Gets or sets whether to use Switch or not.
        /// </summary>
        public bool UseSwitch
        {
            get { return _useSwitch; }
            set
            {
                // Setting the same value raises no change notification.
                if (value == _useSwitch)
                {
                    return;
                }

                _useSwitch = value;
                NotifyPropertyChanged(() => UseSwitch);
            }
        }
    }
}
