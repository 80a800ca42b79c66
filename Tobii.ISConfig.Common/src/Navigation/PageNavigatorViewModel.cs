/*
 * Wizard shell view model that owns a PageNavigator and exposes Next, Previous and Finish commands
 * plus the numbered page list for binding. Every navigator page change updates Current and three
 * button-visibility flags, each raising a change notification only when its value differs. Finish
 * tells the current page it is being exited and then calls FinishOverride for subclasses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using Tobii.ISConfig.Common.Commands;
using Tobii.ISConfig.Common.Navigation.Commands;
using Tobii.ISConfig.Common.ViewModel;
using TobiiPeltemex.SharedComponents.Logging;

namespace Tobii.ISConfig.Common.Navigation
{
    public class PageNavigatorViewModel : ViewModelBase
    {
        private readonly PageNavigator _navigator = new PageNavigator();

        private PageViewModel _current;
        private bool _isMoveNextVisible;
        private bool _isMovePreviousVisible;
        private bool _isFinishVisible;

        public PageNavigatorViewModel(IEnumerable<PageViewModel> pages)
        {
            // The handler and both navigation commands are attached before SetPages, so its
            // initial move already updates Current, the flags and the commands' IsCurrentValid.
            // Example with 3 pages: after construction Current is page 1, Next is visible, and
            // Previous and Finish are hidden.
            _navigator.CurrentChanged += NavigatorCurrentChanged;

            MoveNextCommand = new MoveNextCommand(_navigator);
            MovePreviousCommand = new MovePreviousCommand(_navigator);
            FinishCommand = new RelayCommand(Finish);

            var arrPages = pages.ToList();
            Log.InfoFormat("Constructing main viewmodel with {0} pages.", arrPages.Count());
            _navigator.SetPages(arrPages);
        }

        public ICommand MoveNextCommand { get; private set; }

        public ICommand MovePreviousCommand { get; private set; }

        public ICommand FinishCommand { get; private set; }

        /// <summary>
        /// The numbered PageIndexViewModel list from the navigator, read-only once SetPages has
        /// run.
        /// </summary>
        public IEnumerable<IIndexedPage> Pages
        {
            get { return _navigator.IndexViewModels; }
        }

        public PageViewModel Current
        {
            get { return _current; }
            set
            {
                // A reference-equal page raises no notification.
                if (value == _current)
                {
                    return;
                }
                _current = value;
                NotifyPropertyChanged(() => Current);
            }
        }

        public bool IsMoveNextVisible
        {
            get { return _isMoveNextVisible; }
            set
            {
                if (value == _isMoveNextVisible)
                {
                    return;
                }
                _isMoveNextVisible = value;
                NotifyPropertyChanged(() => IsMoveNextVisible);
            }
        }

        public bool IsMovePreviousVisible
        {
            get { return _isMovePreviousVisible; }
            set
            {
                if (value == _isMovePreviousVisible)
                {
                    return;
                }
                _isMovePreviousVisible = value;
                NotifyPropertyChanged(() => IsMovePreviousVisible);
            }
        }

        /// <summary>
        /// Used for displaying the finish button.
        /// </summary>
        public bool IsFinishVisible
        {
            get { return _isFinishVisible; }
            set
            {
                if (value == _isFinishVisible)
                {
                    return;
                }
                _isFinishVisible = value;
                NotifyPropertyChanged(() => IsFinishVisible);
            }
        }

        /// <summary>
        /// Hook for subclasses, run after the current page has been left with exit set; the base
        /// does nothing.
        /// </summary>
        protected virtual void FinishOverride()
        {
        }

        private void Finish(object param)
        {
            if (Current != null)
            {
                // Passes true, unlike the Leave(false) used for ordinary navigation, so pages can
                // tell a final exit from a page switch.
                Current.Leave(true);
            }
            FinishOverride();
        }

        private void NavigatorCurrentChanged(object sender, CurrentChangedEventArgs e)
        {
            // Finish is shown exactly when Next is hidden. Example on page 3 of 3: the forward
            // stack is empty, so Next is false, Finish is true and Previous is true.
            Current = e.NewCurrent;
            IsMoveNextVisible = _navigator.CanMoveNext();
            IsMovePreviousVisible = _navigator.CanMovePrevious();
            IsFinishVisible = !_navigator.CanMoveNext();
        }
    }
}
