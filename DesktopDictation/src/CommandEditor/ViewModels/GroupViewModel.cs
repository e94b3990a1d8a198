/*
 * Drives the view for one command group. It exposes the group and visibility flags for binding,
 * and it routes button clicks through DelegateCommand properties to Action delegates that the view
 * assigns. It edits the group's command list directly to add, delete and reorder commands by drag
 * and drop. It keeps the shared Groups collection so a group can remove itself, and it builds
 * CommandPage descriptors that name EditCommandContext as the next view along with the chosen
 * command. Several members read _group directly, so Group must be read or assigned before they are
 * used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DesktopDictation.CommandEditor.Interfaces;
using System.Windows;
using System.ComponentModel;
using System.Windows.Markup;
using DesktopDictation.CommandEditor.Models;
using DesktopDictation.WPF;

namespace DesktopDictation.CommandEditor.ViewModels
{
    public class GroupViewModel : INotifyPropertyChanged , IWizardStep
    {
        #region fields
        /// <summary>
        /// The collection this group belongs to, passed in by the constructor; RemoveGroupFromView
        /// removes from it.
        /// </summary>
        private Models.Groups _groups;
        private Visibility _isExpanded = Visibility.Visible;
        private Visibility _isVis = Visibility.Visible;
        private Models.Command _selectedCommand;
        /// <summary>
        /// Starts as Visibility.Visible, the enum's zero value, until the view sets it.
        /// </summary>
        private Visibility _commandsVisibility;
        #endregion


        public Visibility IsExpanded
        {
            get
            {
                return _isExpanded;
            }
            set
            {
                _isExpanded = value;
                OnPropertyChanged("IsExpanded");
            }
        }
        public Visibility IsVis
        {
            get
            {
                return _isVis;
            }
            set
            {
                _isVis = value;
                OnPropertyChanged("IsVis");
            }
        }
        public Models.Command SelectedCommand
        {
            get { return _selectedCommand; }
            set { _selectedCommand = value; }
        }

        /// <summary>
        /// Collapsed when the group has at least one command and Visible when it is empty, so it
        /// suits an element that should show only for an empty group. It raises no change event, so
        /// bindings do not refresh on their own when commands change.
        /// </summary>
        public Visibility AtLeastOneCommandExists
        {
            get
            {
                if (_group.Commands.Count > 0)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }

            }
        }
        
        public Visibility CommandsVisibility
        {
            get
            {
                return _commandsVisibility;
            }
            // Raises PropertyChanged inline, with the same effect as calling OnPropertyChanged.
            set { _commandsVisibility = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("CommandsVisibility"));
                }
            }
        }
        #region Contructors
        public GroupViewModel(Models.Groups gps)
        {
            _groups = gps;
        }
        #endregion

        #region Properties

        Models.Group _group;
        public Models.Group Group
        {
            get 
            { 
                // Created on first read, so Group is never null for callers; reading it also sets
                // up _group for the members that use the field.
                if (_group == null)
                {
                    _group = new Models.Group();
                }
                return _group;
            }
            set { _group = value; }
        }
        #endregion


        #region Ineroperability with View

        /// <summary>
        /// Just copies a value from one to another.
        /// </summary>
        public void UpdateGroup(Models.Group g)
        {
            // Copies only the name and hint, so the target keeps its own commands. Requires _group
            // to be set.
            _group.GroupName = g.GroupName;
            _group.Hint = g.Hint;
        }

        #endregion
        
        public void ToggleCommandsView()
        {
            // Goes through the IsExpanded setter so bindings are notified. Any value other than
            // Visible, including Hidden, becomes Visible.
            if (_isExpanded == Visibility.Visible)
            {
                IsExpanded = Visibility.Collapsed;
            }
            else
            {
                IsExpanded = Visibility.Visible;
            }
        }

        public void AddCommandToGroup()
        {
            _group.AddACommand();
        }

        public void DeleteCommandFromGroup(Command c)
        {
            _group.RemoveCommand(c);
        }

        public void RemoveGroupFromView(Group gp)
        {
            // Removes the given group from the shared collection and then hides this view; gp need
            // not be this view model's own group.
            _groups.Remove(gp);
            IsVis = Visibility.Collapsed;
        }

        #region IWizardStep

        /// <summary>
        /// Shared by NextPage and ResetNextLocation; null until one of them builds it.
        /// </summary>
        CommandPage _nextPage;

        /// <summary>
        /// This shows us where we want to go. the View Model does not know anything about the View, so pass in a type only.
        /// </summary>
        public void ResetNextLocation(Command cmd)
        {
            _selectedCommand = cmd;
            // Always replaces the page, unlike NextPage, and raises a change for NextPage so bound
            // views read it again.
            _nextPage = new CommandPage()
           {
                nextPage = typeof(DesktopDictation.CommandEditor.Views.EditCommandContext),
                eventArgs = new CommandWizardArgs() { CommandParameter = _selectedCommand }
           };
            OnPropertyChanged("NextPage");
        }

        /// <summary>
        /// A newIndex of -1 means the command was dropped past the last item. A command from
        /// another group is removed from its owner, and a clone is inserted here, at the end when
        /// the index is -1. A command already in this group is moved, to the last slot when the
        /// index is -1. For example, with 4 commands, -1 moves it to index 3.
        /// </summary>
        public void ResequenceCommands(Command ctrl, int newIndex)
        {
            //we get a new command here - but the command is already added to the missionCommands collection
            //so we have to remove it from the mission commands and add it to the command steps...
            //then resequence it
            Command draggableFDCommand;
            //ctrl.Owner is the Group we are working with.
            if (_group.Commands.IndexOf(ctrl)==-1)
            {
                if (ctrl == null)
                {
                    MessageBox.Show("Ctrl is null");
                }
                if (ctrl.Owner == null)
                {
                    MessageBox.Show("Owner is null");
                }
                // The command first leaves its old group, and then a clone owned by this group is
                // inserted. Afterwards Owner points here and the source group no longer lists it.
                ctrl.Owner.RemoveCommand(ctrl);
                //This is the new control
                draggableFDCommand = Command.Clone(ctrl, _group);
                
                //we add the new control to the current mission
                if (newIndex==-1)
                {
                    //this is when the user drops it at the end of the list
                    newIndex = _group.Commands.Count;
                }
                // On this path -1 has become Count, which inserts after the last item; with 4
                // commands that is index 4.
                _group.InsertACommand(draggableFDCommand, newIndex);
            }
            else
            {
                //we're resequencing here
                int adjustedIndex = newIndex;
                if (adjustedIndex==-1)
                {
                    //new Command added to the end of the list. prevent an index out of range
                    adjustedIndex = _group.Commands.Count - 1;
                }
                // Move needs an existing index, which is why -1 becomes Count - 1 above rather
                // than Count. For example, with commands A, B, C, D, moving A to index 2 gives B,
                // C, A, D.
                _group.Commands.Move(_group.Commands.IndexOf(ctrl), adjustedIndex);
            }
        }

        #endregion

        #region event handlers

        private DelegateCommand _hideShowCommands;

        /// <summary>
        /// Each command property builds its DelegateCommand once and then reuses it. The lambda
        /// reads the delegate property only when it runs, so the view may assign the delegate after
        /// binding; while it is unassigned, a click does nothing.
        /// </summary>
        public DelegateCommand HideShowCommands
        {
            get
            {
                if (_hideShowCommands == null)
                    _hideShowCommands = new DelegateCommand("Delete", obj =>
                    {
                        if (HideOrShowCommands != null)
                        {
                            HideOrShowCommands();
                        }
                    });
                return _hideShowCommands;
            }
        }

        private DelegateCommand _deleteGroup_Command;
        public DelegateCommand DeleteGroup_Command
        {
            get
            {
                if (_deleteGroup_Command == null)
                    _deleteGroup_Command = new DelegateCommand("Delete", obj =>
                    {
                        if (DeleteGroup != null)
                        {
                            // The command parameter must be a Group or null; any other type throws
                            // InvalidCastException.
                            DeleteGroup((Models.Group)obj);
                        }
                    });
                return _deleteGroup_Command;
            }
        }

        private DelegateCommand _editGroup_Command;
        public DelegateCommand EditGroup_Command
        {
            get
            {
                if (_editGroup_Command == null)
                    _editGroup_Command = new DelegateCommand("Edit", obj =>
                    {
                        if (EditGroup_Action != null)
                        {
                            EditGroup_Action((Models.Group)obj);
                        }
                    });
                return _editGroup_Command;
            }
        }

        private DelegateCommand _addCommand_Command;
        public DelegateCommand AddCommand_Command
        {
            get
            {
                if (_addCommand_Command == null)
                    _addCommand_Command = new DelegateCommand("Add", obj =>
                    {
                        if (AddNewCommand != null)
                        {
                            AddNewCommand();
                        }
                    });
                return _addCommand_Command;
            }
        }


        private DelegateCommand _deleteCommand_Command;
        public DelegateCommand DeleteCommand_Command
        {
            get
            {
                if (_deleteCommand_Command == null)
                    _deleteCommand_Command = new DelegateCommand("DeleteCommand", obj =>
                    {
                        if (DeleteCommand_Action != null)
                        {
                            // Uses the same cast rule as the group commands, with Command as the
                            // required type.
                            DeleteCommand_Action((Models.Command)obj);
                        }
                    });
                return _deleteCommand_Command;
            }
        }
        #endregion

        #region delegates
        /// <summary>
        /// Assigned by the owning view; each one does the real work for the matching command
        /// property.
        /// </summary>
        public Action<Models.Group> EditGroup_Action {get;set;}
        public Action HideOrShowCommands { get; set; }
        public Action AddNewCommand { get; set; }
        public Action<Models.Command> DeleteCommand_Action { get; set; }
        public Action<Models.Group> DeleteGroup { get; set; }
        #endregion
        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged !=null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }

        }
        #endregion

        #region IWizardStep Implementation

        public CommandPage NextPage
        {
            get
            {
                // Built from the command selected at first read and then kept. Later changes to
                // SelectedCommand do not update it; only ResetNextLocation does.
                if (_nextPage == null)
                {
                    _nextPage = new CommandPage()
                    {
                        nextPage = typeof(DesktopDictation.CommandEditor.Views.EditCommandContext),
                        eventArgs = new CommandWizardArgs() { CommandParameter = _selectedCommand }
                    };
                }
                return _nextPage;
            }
        }

        /// <summary>
        /// Does nothing; ResetNextLocation is the member that replaces the page.
        /// </summary>
        public void ResetNextPage()
        {
        }

        #endregion
    }
}
