/*
 * View model for the wizard step that names a new text command and picks its group. The
 * constructor creates one pending Command holding a single ActionWordMacro step, and NextPage
 * points to the context editor with that command as its parameter. Setting CommandName copies the
 * name onto the pending command. ResetNextPage then places the command in the selected Group,
 * moving it out of any previous owner, and refreshes the page argument. The IDataErrorInfo indexer
 * supplies per-field messages, while ValidData reports whether a group and a non-empty name are
 * set.
 */
using System.ComponentModel;

using DesktopDictation.CommandEditor.Interfaces;
using System;
using DesktopDictation.CommandEditor.Models;
using DesktopDictation.CommandEditor.Views;
using DesktopDictation.WPF;
using System.Windows.Controls;
using DesktopDictation.Macros;
using System.Windows;
using System.Collections.Generic;


namespace DesktopDictation.CommandEditor.ViewModels {
    public class CreateCommandViewModel : INotifyPropertyChanged, IWizardStep, IDataErrorInfo {

        #region Fields
        private Groups _groups;
        private DesktopDictation.WPF.DelegateCommand _addNewGroup_Command;
        private string _commandName;
        private Command _newTextCommand;
        private Group _group;
        private CommandPage _nextPage;
        #endregion

        #region Properties

        public Groups Groups {
            get { return _groups; }
        }

        /// <summary>
        /// Add a new group object to the main groups collection
        /// </summary>
        /// <param name="group"></param>
        public void AddNewGroup(Group group) {
            // The group becomes selected only if the collection accepted it; a duplicate name
            // leaves the selection unchanged.
            if (_groups.AddNewGroup(group)) {
                Group = group;
            }
        }


        /// <summary>
        /// Add Group Command
        /// </summary>
        public DelegateCommand AddNewGroup_Command {
            get {
                // Created on first read and reused afterwards; the command parameter is cast to
                // String and passed to AddNewGroup_Action, which must be set beforehand.
                if (_addNewGroup_Command == null)
                    _addNewGroup_Command = new DelegateCommand("Add", (obj) => {
                        if(_addNewGroup_Command != null)
                            AddNewGroup_Action( (String)obj);
                        return; });
                return _addNewGroup_Command;
            }
        }

        /// <summary>
        /// Details on how to add a new Group
        /// </summary>
        public Action<String> AddNewGroup_Action { get; set; }


        /// <summary>
        /// Names the command; ResetNextPage adds it to Group only if it is not there yet.
        /// </summary>
        public void ResetNewCommand() {
            this._newTextCommand.CommandName = this.CommandName;
            this.ResetNextPage();

        }

        public void ResetNextPage() {
            // Requires Group and NextPage to be set. Adding the command only when it is absent
            // keeps repeated calls from adding it twice.
            if (this.Group.Commands.IndexOf(this._newTextCommand) == -1)
            {
                // A command moving to another group is first removed from its old owner, so it is
                // not left in both groups.
                if (this._newTextCommand.Owner != null && this._newTextCommand.Owner != this.Group)
                {
                    this._newTextCommand.Owner.RemoveCommand(this._newTextCommand);
                }
                this._newTextCommand.Owner = this.Group;
                this.Group.Commands.Add(this._newTextCommand);
            }
            
            // The page argument is refreshed on every call, even when the command was already in
            // the group.
            this.NextPage.eventArgs.CommandParameter = this._newTextCommand;
        }

        /// <summary>
        /// Name of the command being created
        /// </summary>
        public string CommandName {
            get {
                return _commandName;
            }
            set {
                _commandName = value;
                if (this._newTextCommand != null) _newTextCommand.CommandName = value;
                OnPropertyChanged("CommandName");
                OnPropertyChanged("NextPage");

                // Clearing the name to an empty string takes the pending command back out of its
                // group; ResetNextPage adds it again later.
                if (_group != null && _commandName == string.Empty)
                    _group.Commands.Remove(this._newTextCommand);

            }
        }

        public Group Group {
            get {
                return _group;
            }
            set {
                // Assigning the same group again raises no change notification.
                if (_group != value) {
                    _group = value;
                    OnPropertyChanged("Group");
                }
            }
        }


        

        #endregion

        /// <summary>
        /// Build the Create Command View model
        /// </summary>
        /// <param name="gps">All command groups</param>
        public CreateCommandViewModel(Groups gps) {
            this._groups = gps;

            this.Group = null;
            this._newTextCommand = new Command {CommandName = String.Empty };
            this._newTextCommand.Steps.Add(new CommandStep(new ActionWordMacro()));
            CommandName = string.Empty;

            this.CommandName = string.Empty;
            // NextPage is built last, so its argument holds the same pending command instance the
            // steps were added to.
            NextPage = new CommandPage { nextPage = typeof(EditCommandContext), eventArgs = new CommandWizardArgs {CommandParameter = this._newTextCommand, ShowNextButton=true } };
        }
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName) {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        public CommandPage NextPage
        {
            get { return _nextPage; }
            set { _nextPage = value; OnPropertyChanged("NextPage"); }
        }

        public bool ValidData()
        {
            // Checks the pending command's name rather than the CommandName field; the two match
            // because the setter copies one onto the other.
            if (Group == null || _newTextCommand.CommandName == string.Empty)
                return false;
            return true;
        }
        #region IDataError
        public string Error {
            get { throw new NotImplementedException(); }

        }

        public string this[string columnName] {
            get {
                switch (columnName) {
                    // A non-empty string is shown as the error for that property, and an empty
                    // string means valid. Group and Groups share one rule, so a binding on either
                    // reports a missing group.
                    case "Group": return Group == null ? "Please specify a group" : String.Empty;
                    case "Groups": return Group == null ? "Please specify a group" : String.Empty;
                    case "CommandName": return CommandName == string.Empty ? "Please enter a command name" : String.Empty;
                    default:
                        // Asking about any other property throws, so only these three may be bound
                        // with error validation.
                        throw new System.ArgumentException("Unknown property: " + columnName, "columnName");
                }
            }
        }



        #endregion

        /// <summary>
        /// Selects the "My Text Snippets" group for the new command, creating
        /// that group if it does not exist yet
        /// </summary>
        /// <param name="resettingCommand"></param>
        internal void SelectDefaultGroup(bool resettingCommand) {
            // A group that is already chosen is kept. The search runs before AddNewGroup, so its
            // duplicate-name error cannot fire here.
            if (_group == null) {
                Group g = null;

                foreach (Group _g in _groups) {
                    if (_g.GroupName == "My Text Snippets") {
                        g = _g;
                        break;
                    }
                }
                if (g == null) {
                    g = new Group("My Text Snippets");
                    _groups.AddNewGroup(g);
                }
                Group = g;
            }
                


        }

    }

}
