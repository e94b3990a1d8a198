using System;
using System.Windows.Input;

namespace DesktopDictation.WPF
{
    /// <summary>
    /// A view model's command: runs its action with the command parameter; always available.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action<object> execute_;

        public DelegateCommand(string name, Action<object> execute)
        {
            execute_ = execute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            execute_(parameter);
        }
    }
}
