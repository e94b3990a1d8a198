using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using DesktopDictation.CommandEditor.Controls;
using DesktopDictation.CommandEditor.Interfaces;
using DesktopDictation.CommandEditor.Models;
using DesktopDictation.CommandEditor.Views;

namespace DesktopDictation.CommandEditor.ViewModels
{
    /// <summary>
    /// This is the wizard viewmodel that handles moving from page to page in the command
    /// wizard.
    /// 
    /// This is the main orchestrator of all communications between teh different 'views'
    /// that are governed by CommandGroups and Commands.
    /// </summary>
    public class CommandWizard_ViewModel : IWizardViewModel, INotifyPropertyChanged
    {
        #region private variables
        private Command _currentCommand;
        private List<BaseControl> _pages = new List<BaseControl>();
        private Groups _commandGroups;
        private AmccProperties _props;
        private BaseControl _currentPage;
        private BaseControl _previousPage;
        #endregion

        public Command CurrentCommand
        {
            get { return _currentCommand; }
            set {
                _currentCommand = value;
                OnPropertyChanged("CurrentCommand");
            }
        }
        /// <summary>
        /// This constructor handles the ViewModel communication between
        /// the different pages of the wizard.  The first page encountered
        /// is the CommandTypeSelection.
        /// </summary>
        /// <param name="props">The properties the command groups are loaded from</param>
        public CommandWizard_ViewModel(AmccProperties props)
        {
            _props = props;
            // Groups are loaded once here and the same instance is shared by every page, so edits
            // on any page are saved together by Finish.
            _commandGroups = Groups.LoadGroups(_props);

            // Setup all the pages for the command wizard
            var cmdTypeSelection = new CommandTypeSelectionControl(_commandGroups);
            _pages.Add(cmdTypeSelection);

            var cmdMngSelection = new CreateOrManageCommandsControl(_commandGroups);
            _pages.Add(cmdMngSelection);

            //Add the Command Create page now
            var cmdCreate = new CreateCommandControl(_commandGroups, true);
            _pages.Add(cmdCreate);

            // Add command Manage page
            var cmdManage = new ManageCommandsControl(_commandGroups);
            _pages.Add(cmdManage);

            //Add the Command Edit page now
            var cmdEdit = new EditCommandContext(_currentCommand, false);
            _pages.Add(cmdEdit);

            // Set the current page to the first command type selection page.
            CurrentPage = _pages[0];
        }
        #region IWizardStep Members

        /// <summary>
        /// The list of all the pages in the wizard.  This will always be the CommandTypeSelection
        /// control.  This pertains to the CommandGroups properties
        /// </summary>
        public List<BaseControl> Pages
        {
            get { return _pages; }
            set { _pages = value; }
        }
        #endregion IWizardStep Members

        /// <summary>
        /// The current page that the wizard is on.  This pertains to the Command object properties.
        /// </summary>
        public BaseControl CurrentPage
        {
            get { return _currentPage; }
            set
            {
                _currentPage = value;
                OnPropertyChanged("CurrentPage");
            }
        }

        public BaseControl PreviousPage
        {
            get { return _previousPage; }
            set { _previousPage = value; }
        }


        #region IWizardViewModel Members
        /// <summary>
        /// Implement the change to the next step in the wizard process.  This is a
        /// MVVM pattern so the CurrentPage object is changeable.  Usually this will
        /// change the content property of the wizard window control or some other
        /// UI element.
        /// </summary>
        /// <param name="theNextPage">The next page to go to and its arguments</param>
        public void NextStep(CommandPage theNextPage)
        {
            // iterate through the lists of pages to find the one similar to the control to go to.
            foreach (var page in _pages)
            {
                // Find the page to go to and go there.
                if (page.GetType() == theNextPage.nextPage)
                {
                    // We're not going to the page that is already there
                    // please.
                    if(theNextPage.eventArgs != null)
                    {
                        // The key here is that we are getting here from a NextStep
                        // request by the user.  This means that if we want to keep
                        // the user at the command level, we will remove the current
                        // page we are on, and keep the command level we were at by
                        // remebering which command level that was, then adding a new
                        // command level page, and then navigating to it.
                        // This also means that the current level the user is on
                        // must be remembered somewhere, in this case the button
                        // Click on the NextButton control.  What we pass along
                        // to the viewmodel in this method is the current command
                        // that the wizard was on (so if we were on the second or
                        // third level [not the Home level] we will pass the new
                        // level command to the viewmodel to use and to render
                        // for the user).
                        var args = theNextPage.eventArgs;
                        // Only a parameter whose type is exactly Command swaps the page; any other
                        // parameter falls through to plain navigation.
                        if(args.CommandParameter != null
                        && args.CommandParameter.GetType() == typeof(Command))
                        {
                            BaseControl cnt = null;
                            // remove the existing page we are on
                            _pages.Remove(page);
                            // grab the command to use on the next page
                            this._currentCommand = theNextPage.eventArgs.CommandParameter as Command;
                            // Then use that information to create a new page

                            if(theNextPage.nextPage == typeof(EditCommandContext))
                            {
                                 cnt = new EditCommandContext(_currentCommand, theNextPage.eventArgs.ShowNextButton);
                            }
                            else if(theNextPage.nextPage == typeof(CreateCommandControl))
                            {
                                cnt = new CreateCommandControl(this._commandGroups, false);
                            }                            
                            if(cnt != null)
                            {
                                // The new page goes at the end of _pages; the type match later
                                // still finds it, because there is only one page of each type.
                                _pages.Add(cnt);
                                CurrentPage = cnt;
                                return;
                            }
                        }
                    }
                    CurrentPage = page;
                    break;
                }
            }
        }

        /// <summary>
        /// This moves back to the previous page in the wizard.
        /// </summary>
        public void PreviousStep()
        {
            // Going back follows the page's own PreviousPage link, not the _previousPage field of
            // this class.
            this.CurrentPage = this.CurrentPage.PreviousPage;
        }
        #endregion

        #region Notification methods for PropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        public void Finish()
        {
            // Nothing is written to the properties until Finish is called.
            _commandGroups.PushChanges(_props);
        }
    }
}
