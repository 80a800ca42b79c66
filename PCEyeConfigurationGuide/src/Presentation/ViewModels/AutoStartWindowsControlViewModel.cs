/*
 * Exposes the Windows Control autostart flag from the TecSdk as a bindable boolean. Reads and
 * writes go straight to the SDK instance, fetched from the provider on every access. A change
 * notification is raised both when the view sets a new value and when the SDK reports a change on
 * its own.
 */
using System.Linq.Expressions;
using Tobii.ISConfig.Common.Utilities.TecSdk;
using Tobii.ISConfig.Common.ViewModel;
using Tobii.ISConfig.TecSDK.Common;

namespace Tobii.PCEye.ConfigurationGuide.Presentation.ViewModels
{
    public class AutoStartWindowsControlViewModel : ViewModelBase
    {
        private readonly ITecSdkProvider _provider;

        public AutoStartWindowsControlViewModel(ITecSdkProvider provider)
        {
            _provider = provider;
            // The subscription is made once, on the SDK instance the provider returns at
            // construction time.
            TecSdk.IsWindowsControlAutoStartEnabledChanged += TecSdkOnIsWindowsControlAutoStartEnabledChanged;
        }

        public bool AutoStartWindowsControl
        {
            get { return TecSdk.IsWindowsControlAutostartEnabled; }
            set
            {
                // An unchanged value neither writes to the SDK nor raises a notification.
                if (value == TecSdk.IsWindowsControlAutostartEnabled)
                {
                    return;
                }

                TecSdk.IsWindowsControlAutostartEnabled = value;
                NotifyPropertyChanged(() => AutoStartWindowsControl);
            }
        }

        private ITecSdk TecSdk
        {
            get { return _provider.TecSdk; }
        }

        private void TecSdkOnIsWindowsControlAutoStartEnabledChanged(object sender, IsWindowsControlAutoStartEnabledChangedEventArgs isWindowsControlAutoStartEnabledChangedEventArgs)
        {
            // The event arguments are ignored, and bindings re-read the getter to get the current
            // state.
            NotifyPropertyChanged(() => AutoStartWindowsControl);
        }
    }
}
