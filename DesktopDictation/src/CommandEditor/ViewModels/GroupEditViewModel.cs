/*
 * View model for editing one command group in the wizard, holding the group and the currently
 * selected command. NextPage is built lazily and points to EditCommandContext, carrying the
 * selected command. That page is cached, so it keeps the command that was selected on the first
 * read until ResetNextPage clears it. ValidData accepts every state.
 */
namespace DesktopDictation.CommandEditor.ViewModels
{
    using System.ComponentModel;
    using DesktopDictation.CommandEditor.Interfaces;
    using DesktopDictation.CommandEditor.Models;

    public class GroupEditViewModel : INotifyPropertyChanged, IWizardStep
    {
        private Group _commandGroup;
        private Command _selectedCommand;

        public Group CommandGroup
        {
            get 
            {
                // Creates an empty group if the model was constructed with a null group.
                if (_commandGroup == null)
                    _commandGroup = new Group();

                return _commandGroup;
            }
        }

        public Command SelectedCommand
        {
            get { return _selectedCommand; }
            set 
            {
                // No PropertyChanged is raised, so bindings do not see programmatic changes to the
                // selection.
                _selectedCommand = value; 
            }
        }

        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #region Constructors
        public GroupEditViewModel()
        {
            _commandGroup = new Group();
        }

        public GroupEditViewModel(Group group)
        {
            _commandGroup = group;
        }
        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
        #region IWizardStep Members

        private CommandPage _nextPage;
        public CommandPage NextPage
        {
            get 
            {
                if (_nextPage == null)
                {
                    // The selected command is captured when the page is first built, so a later
                    // selection change needs ResetNextPage before it reaches the next page.
                    _nextPage = new CommandPage()
                    {
                        nextPage = typeof(DesktopDictation.CommandEditor.Views.EditCommandContext),
                        eventArgs = new CommandWizardArgs() { CommandParameter = _selectedCommand }
                    };
                }

                return _nextPage; 
            }
        }

        public bool ValidData()
        {
            return true;
        }

        /// <summary>
        /// Clearing the cache makes the next NextPage read build a fresh page with the current
        /// SelectedCommand.
        /// </summary>
        public void ResetNextPage()
        {
            _nextPage = null;
        }

        #endregion
    }
}
