using System;
using System.ComponentModel;
using System.Windows.Data;
using DesktopDictation.CommandEditor.Controls;
using DesktopDictation.CommandEditor.Models;
using DesktopDictation.WPF;
using System.Collections.ObjectModel;
using System.Windows.Automation.Provider;


namespace DesktopDictation.CommandEditor.ViewModels
{
    /// <summary>
    /// This class is the ViewModel for the GroupsControl which has a listing of all
    /// the command groups available in the system.
    /// </summary>
    public class GroupsViewModel : INotifyPropertyChanged, Interfaces.IWizardStep
    {
        #region private variables
        private DelegateCommand _addNewGroup_Command;
        private string _filterText = String.Empty;
        private Groups _groups;
        private ObservableCollection<GroupControl> _groupControls = new ObservableCollection<GroupControl>();

        #endregion // private variables

        #region public variables

        /// <summary>
        /// Grab the text to do filtering on and return it- also do a "DoFilter"
        /// to filter the visibility of elements
        /// </summary>
        public string FilterText
        {
            get { return _filterText;}
            set
            {
                _filterText = value;
                OnPropertyChanged("FilterText");
                // Reapplies the filter to every group's command list on each change, so the filter
                // string must be set before this call.
                DoFilter();
            }
        }

        /// <summary>
        /// Rebuilds one GroupControl per group from scratch, which drops any filter applied
        /// earlier; call ResetFilter or set FilterText again afterwards.
        /// </summary>
        public void RefreshGroupControls()
        {
            _groupControls.Clear();
            foreach(var grp in Groups)
            {
                _groupControls.Add(new GroupControl(Groups, grp));
            }
        }

        public DelegateCommand AddNewGroup_Command
        {
            get {
                // The command is created once on first access, and its lambda reads
                // AddNewGroup_Action at run time, so the action can be set or replaced later.
                if (_addNewGroup_Command == null)
                {
                    // we need to convert the CommandArgument object parameter to a string for a rule.
                    _addNewGroup_Command = new DelegateCommand("Add", (obj) =>
                                        {
                                            if (AddNewGroup_Action != null)
                                            {
                                                // The cast throws if the command parameter is not a
                                                // string; a null parameter passes through as null.
                                                AddNewGroup_Action((String)obj);
                                            }
                                        });
                }
                return _addNewGroup_Command;
            }
        }

        public Action<String> AddNewGroup_Action { get; set; }

        /// <summary>
        /// Clears the filter made up of Control text
        /// </summary>
        public void ResetFilter()
        {
            // An empty filter matches every command, because every string contains the empty
            // string.
            this.FilterText = String.Empty;
        }

        public Groups Groups
        {
            get { return _groups; }
        }

        #endregion // public variables

        #region constructor
        public GroupsViewModel(Groups gps)
	    {
            _groups = gps;
	    }
        #endregion // constructor
        
        public ObservableCollection<GroupControl> GroupControls
        {
            get
            {
                return _groupControls;
            }
        }

        /// <summary>
        /// Add a new group to the system and then create a GroupControl from
        /// that new object.
        /// </summary>
        /// <param name="gp">The new group object to add.</param>
        public void AddNewGroup(Group gp)
        {
            // A fresh Group is built from the name alone, so only the name of the passed object is
            // carried over.
            var aGroup = new Group(gp.GroupName);
            // A control is added only when the Groups collection accepts the group, which keeps
            // the two lists in step.
            if (_groups.AddNewGroup(aGroup))
            {
                _groupControls.Add(new GroupControl(_groups, aGroup));
            }
        }
        #region private methods
        /// <summary>
        /// Each GroupControl has a list view that houses the commands.
        /// DoFilter gathers them all together and ensures that the
        /// comands are filtered by the filter text before showing.
        /// </summary>
        private void DoFilter()
        {
            foreach (var grpListViewControl in GroupControls)
            {
                // The default view is shared by every binding to the same ItemsSource, so this
                // filter applies wherever that list is shown.
                ICollectionView quickcommandview = CollectionViewSource.GetDefaultView(grpListViewControl.MainListView.ItemsSource);
                // Clearing the filter first makes the view re-run the predicate even if the same
                // delegate would be assigned again.
                quickcommandview.Filter = null;
                quickcommandview.Filter = new Predicate<object>(FilterCommands);
            }
        }

        /// <summary>
        /// Do the actual checking of each line in the ListView object.
        /// Compare the command name with the filter text to see if the
        /// command needs to be shown.
        /// </summary>
        /// <param name="obj">The Command object in the list</param>
        /// <returns>Should the command be shown?</returns>
        private bool FilterCommands(object obj)
        {
            var command = obj as Command;
            // Items that are not Command objects are always hidden.
            if(command == null)
            {
                return false;
            }
            // Look to see if the command name contains the filter text, if so then show the 
            // command.  Also always show if the text field is empty.
            if(command.CommandName.ToLower().Contains(_filterText.ToLower()))
            {
                return true;
            }
            return false;

        }

        #endregion // private methods
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #region IWizardStep Members

        public string HeaderText
        {
            get { return null; }
        }

        public CommandPage NextPage
        {
            get { return null; }
        }

        /// <summary>
        /// There are never any rules that stop the user from going forward.  They can
        /// use the Next button so there isn't a need to program the next page.
        /// </summary>
        /// <returns></returns>
        public bool ValidData()
        {
            return true;
        }

        /// <summary>
        /// There are never any rules that stop the user from going forward.  They can
        /// use the Next button so there isn't a need to program the next page.
        /// </summary>
        public void ResetNextPage()
        {
        }
        #endregion
   
    }
}
