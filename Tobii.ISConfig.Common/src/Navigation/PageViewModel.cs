/*
 * Base class for wizard pages. It holds two validity flags with change notification, logs entering
 * and leaving, and records whether the page has been entered before. It also offers overridable
 * hooks and a translation helper over ILocalizedResources. IsValid drives whether the Next command
 * is enabled, through NavigateCommand listening for "IsValid". IsFormValid is read by
 * PageNavigator.MoveNext right after ValidateForm.
 */
using System.Threading.Tasks;

namespace Tobii.ISConfig.Common.Navigation
{
    using Tobii.ISConfig.Common.LocalizedResources;
    using Tobii.ISConfig.Common.ViewModel;
    using TobiiPeltemex.SharedComponents.Logging;

    public abstract class PageViewModel : ViewModelBase, IPage
    {
        private readonly ILocalizedResources _localizedResources;

        /// <summary>
        /// Starts false, so Next stays disabled until a subclass sets IsValid to true.
        /// </summary>
        private bool _isValid;
        private bool _isVisited;
        /// <summary>
        /// Starts true, so pages that never change it do not block forward moves.
        /// </summary>
        private bool _isFormValid = true;

        protected PageViewModel(ILocalizedResources localizedResources)
        {
            _localizedResources = localizedResources;
        }

        public abstract string Heading { get; }

        public bool IsValid
        {
            get
            {
                return _isValid;
            }

            protected set
            {
                if (value == _isValid)
                {
                    return;
                }
                _isValid = value;
                NotifyPropertyChanged(() => IsValid);
            }
        }

        public bool IsFormValid
        {
            get
            {
                return _isFormValid;
            }

            protected set
            {
                if (value == _isFormValid)
                {
                    return;
                }
                _isFormValid = value;
                NotifyPropertyChanged(() => IsFormValid);
            }
        }

        /// <summary>
        /// The default null task is skipped by PageNavigator.StoreAll.
        /// </summary>
        public virtual Task Store()
        {
            return null;
        }

        public void Enter()
        {
            // firstTime is taken before EnterOverride and the flag is set after it, so the
            // override sees true only on the first entry. If the override throws, the next entry
            // counts as first again.
            var firstTime = !_isVisited;
            Log.InfoFormat("Entering page {0} {1}.", Heading, firstTime ? "first time" : string.Empty);

            EnterOverride(firstTime);

            _isVisited = true;
        }

        public void Leave(bool exit)
        {
            Log.InfoFormat("Leaving page {0}.", Heading);

            LeaveOverride(exit);
        }

        /// <summary>
        /// Called by PageNavigator.MoveNext just before IsFormValid is read; the default leaves
        /// IsFormValid unchanged.
        /// </summary>
        public virtual void ValidateForm()
        {
        }

        public virtual bool RequestCancel()
        {
            return true;
        }

        protected virtual void EnterOverride(bool firstTime)
        {
        }

        protected virtual void LeaveOverride(bool exit)
        {
        }

        /// <summary>
        /// Translates with the resources' current culture, including its parent-culture fallback; a
        /// missing key gives an empty string.
        /// </summary>
        protected string GetTranslation(string key)
        {
            return _localizedResources.GetTranslation(key);
        }
    }
}
