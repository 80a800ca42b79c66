/*
 * Declares what view models need from the host application: shutdown, localized resources and
 * configuration file path lookup.
 */
using System.ComponentModel;
using Tobii.ISConfig.Common.LocalizedResources;

namespace Tobii.ISConfig.Common.ViewModel
{
    public interface IApplication
    {
        /// <summary>
        /// Handlers get CancelEventArgs, so they can set Cancel to ask that shutdown not proceed.
        /// </summary>
        event System.EventHandler<CancelEventArgs> ShuttingDown;

        void Shutdown();

        ILocalizedResources CreateResources();

        string GetConfigurationFilePath(string fileId);
    }
}
