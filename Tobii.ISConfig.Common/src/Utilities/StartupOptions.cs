using System;

namespace Tobii.ISConfig.Common.Utilities
{
    [Flags]
    public enum StartupOptions
    {
        None = 0,

        /// <summary>
        /// An unhandled exception is also shown to the user as an error message.
        /// </summary>
        UnexpectedError = 1,

        /// <summary>
        /// The resource dictionaries (*.xaml) in the LocalizedResources folder beside the program are
        /// merged over the compiled-in localized resources.
        /// </summary>
        LocalizedResourcesFromFolder = 2
    }
}
