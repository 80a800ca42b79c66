using System;
using System.Threading;
using System.Windows.Input;

namespace Tobii.ISConfig.Common.Commands
{
    /// <summary>
    /// A command that runs a delegate, enabled while the optional can-execute delegate allows it.
    /// WPF asks CanExecute again whenever it requeries its commands, and when OnCanExecuteChanged
    /// raises CanExecuteChanged on the synchronization context the command was created on.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;
        private readonly SynchronizationContext _context = SynchronizationContext.Current;

        public RelayCommand(Action<object> execute, Predicate<object> canExecute = null)
        {
            if (execute == null)
            {
                throw new ArgumentNullException("execute");
            }

            _execute = execute;
            _canExecute = canExecute;
        }

        private event EventHandler CanExecuteChangedHandlers;

        public event EventHandler CanExecuteChanged
        {
            add
            {
                CanExecuteChangedHandlers += value;
                CommandManager.RequerySuggested += value;
            }
            remove
            {
                CanExecuteChangedHandlers -= value;
                CommandManager.RequerySuggested -= value;
            }
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }

        public void OnCanExecuteChanged()
        {
            if (_context != null && SynchronizationContext.Current != _context)
            {
                _context.Send(state => OnCanExecuteChanged(), null);
                return;
            }

            var handler = CanExecuteChangedHandlers;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
