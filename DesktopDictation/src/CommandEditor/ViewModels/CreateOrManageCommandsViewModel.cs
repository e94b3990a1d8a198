/*
 * Wizard step that lets the user branch to creating a command or to managing existing ones.
 * CommandsPage always leads to the manage view, while NextPage leads to the create view with a
 * fresh, empty Command as its parameter.
 */
using DesktopDictation.CommandEditor.Interfaces;
using DesktopDictation.CommandEditor.Models;
using DesktopDictation.CommandEditor.Views;
using System.ComponentModel;

namespace DesktopDictation.CommandEditor.ViewModels
{
    public class CreateOrManageCommandsViewModel : IWizardStep, INotifyPropertyChanged
    {
        
        private Groups _groups;
        public Groups Groups
        {
            get { return _groups; }
        }

        /// <summary>
        /// Built once per view model, with empty wizard arguments.
        /// </summary>
        private CommandPage _commandsPage = new CommandPage { nextPage = typeof (ManageCommandsControl), eventArgs = new CommandWizardArgs() };
        private CommandPage _nextPage;

        public CreateOrManageCommandsViewModel(Groups _gps)
        {
            _groups = _gps;
            NextPage = new CommandPage { nextPage = typeof (CreateCommandControl), eventArgs = new CommandWizardArgs { CommandParameter = new Command()}};
        }

        public CommandPage CommandsPage
        {
            get { return _commandsPage; }
        }
        public string HeaderText
        {
            get { throw new System.NotImplementedException(); }
        }
        public CommandPage NextPage
        {
            get { return _nextPage; }
            set { _nextPage = value; OnPropertyChanged("NextPage"); }
        }

        public void ResetNextPage()
        {
            // Each reset builds a new Command, so going through the create path again does not
            // reuse the command from an earlier pass.
            NextPage = new CommandPage { nextPage = typeof(CreateCommandControl), eventArgs = new CommandWizardArgs { CommandParameter = new Command() } };
        }

        public bool ValidData()
        {
            // This step has no input to check, so it always reports valid.
            return true;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }


    }
}
