// Stand-in for the event argument and contract types of the older eye tracking SDK (see the
// README): only the members that the SDK proxy (Tobii.ISConfig.TecSDKProxy) uses.
using System;

namespace Tobii.TecSDK.Core.Utilities
{
    public class ParameterizedEventArgs<T> : EventArgs
    {
        public ParameterizedEventArgs(T value)
        {
            Value = value;
        }

        public T Value { get; private set; }
    }

    public class Tuple<T1, T2>
    {
        public Tuple(T1 first, T2 second)
        {
            First = first;
            Second = second;
        }

        public T1 First { get; private set; }

        public T2 Second { get; private set; }
    }
}

namespace Tobii.TecSDK.Core.Calibration
{
    public class CalibrationCompletedEventArgs : EventArgs
    {
        public CalibrationCompletedEventArgs(bool succeeded, bool wasInterruptedByUser)
        {
            Succeeded = succeeded;
            WasInterruptedByUser = wasInterruptedByUser;
        }

        public bool Succeeded { get; private set; }

        public bool WasInterruptedByUser { get; private set; }
    }
}

namespace Tobii.TecSDK.Core.Interaction.Contracts
{
    public class WindowsControlSettings
    {
        public bool AutoStart { get; set; }
    }

    public class UserProfileProperties
    {
        public bool HasCalibration { get; set; }
    }

    public enum UserProfileChangeType
    {
        Modified
    }
}
