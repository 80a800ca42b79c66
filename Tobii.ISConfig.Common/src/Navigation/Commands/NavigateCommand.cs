/*
 * Base for navigation commands that tie command enabling to the current page's validity. It
 * listens to the navigator's CurrentChanged and caches the new page's IsValid. It also moves its
 * PropertyChanged subscription from the old page to the new one, so later IsValid changes reach it
 * too. Each change raises CanExecuteChanged, marshalled to the UI dispatcher when needed, so bound
 * buttons re-query CanExecute.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace Tobii.ISConfig.Common.Navigation.Commands
{
    public abstract class NavigateCommand : ICommand
    {
        /// <summary>
        /// Subscribes at construction, so the command must exist before the navigator's first move;
        /// otherwise IsCurrentValid stays false until the next page change.
        /// </summary>
        protected NavigateCommand(PageNavigator pageNavigator)
        {
            PageNavigator = pageNavigator;
            PageNavigator.CurrentChanged += PageNavigatorCurrentChanged;
        }

        public event EventHandler CanExecuteChanged;

        protected PageNavigator PageNavigator { get; private set; }

        protected bool IsCurrentValid { get; private set; }

        public abstract bool CanExecute(object parameter);
        public abstract void Execute(object parameter);

        protected void OnCanExecuteChanged()
        {
            // With no WPF Application, or when already on the UI thread, the event is raised
            // directly; otherwise Invoke blocks until this method has run again on the dispatcher
            // thread.
            if (Application.Current == null || Application.Current.Dispatcher.CheckAccess())
            {
                // Standardpath
                if (CanExecuteChanged != null)
                    CanExecuteChanged(this, new EventArgs());
            }
            else
            {
                // Called when dispatching this call to the correct thread is neccesary.
                Application.Current.Dispatcher.Invoke(new Action(OnCanExecuteChanged));
            }
        }

        private void PageNavigatorCurrentChanged(object sender, CurrentChangedEventArgs e)
        {
            if (e.OldCurrent != null)
            {
                // Detaching the old page stops its later IsValid changes from affecting a page
                // that is no longer current.
                e.OldCurrent.PropertyChanged -= CurrentPropertyChanged;
            }

            if (e.NewCurrent != null)
            {
                // PageNavigator.Current is already the new page here, because Move assigns it
                // before raising CurrentChanged.
                IsCurrentValid = PageNavigator.Current.IsValid;
                e.NewCurrent.PropertyChanged += CurrentPropertyChanged;
            }
            else
            {
                IsCurrentValid = false;
            }
            OnCanExecuteChanged();
        }

        private void CurrentPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only IsValid changes matter; other property notifications from the page are ignored.
            if (e.PropertyName == "IsValid")
            {
                IsCurrentValid = PageNavigator.Current.IsValid;
                OnCanExecuteChanged();
            }
        }
    }
}
