/*
 * Models a named group of commands that tracks whether it is new and whether it has unsaved edits.
 * Property setters and the add, insert and remove methods all go through OnPropertyChanged. That
 * method marks the group dirty for any change except to isDirty itself, but only while
 * PropertyChanged has a subscriber. The parameterless constructor makes a placeholder group marked
 * new. The named constructor makes a group marked not new. Both end by setting isDirty to false.
 */
using System;
using System.ComponentModel;
using System.Security.Cryptography.X509Certificates;
using DesktopDictation.CommandEditor.Controls;
using System.Windows;
using DesktopDictation.CommandEditor.Interfaces;

namespace DesktopDictation.CommandEditor.Models
{
    public class Group: INotifyPropertyChanged, IObjectState
    {
        private string _groupName;
        private string _hint;
        private Commands _commands;
        private bool _isNew;
        private bool _isDirty;

        public string GroupName
        {
            get
            {
                return _groupName;
            }
            set
            {
                _groupName = value;
                OnPropertyChanged("GroupName");
            }
        }

        public string Hint
        {
            get
            {
                return _hint;
            }
            set
            {
                _hint = value;
                OnPropertyChanged("Hint");
            }

        }

        public void AddACommand()
        {
            
            // The new command gets this group as its owner and a default name.
            this.Commands.Add(new DesktopDictation.CommandEditor.Models.Command(this) { CommandName = "New Command" });
            OnPropertyChanged("Commands");

        }
        public void InsertACommand(Command cmd, int index)
        {
            this.Commands.Insert(index, cmd);
            OnPropertyChanged("Commands");
        }

        public void RemoveCommand(Command cmd)
        {
            this.Commands.RemoveCommand(cmd);
            OnPropertyChanged("Commands");

        }

        /// <summary>
        /// There is no setter. Each constructor creates the collection once, with this group as its
        /// owner.
        /// </summary>
        public Commands Commands
        {
            get { return _commands; }    
        }

        public Group()
        {
            GroupName = "-New Group-";
            _commands = new Commands(this);
            isNew = true;
            isDirty = false;
        }

        public Group(String groupName)
        {
            GroupName = groupName;
            _commands = new Commands(this);
            isNew = false;
            isDirty = false;
        }


        public override string ToString()
        {
            return _groupName;
        }

        #region NotifyProperyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                // Dirty marking sits inside the null check, so changes made while nothing listens
                // leave _isDirty unchanged. isDirty is excluded so that clearing the flag does not
                // set it again at once.
                if (propertyName != "isDirty")
                    _isDirty = true;
            }
        }
        #endregion


        #region IObjectState Members

        public bool isNew
        {
            get
            {
                return _isNew;
            }
            set
            {
                _isNew = value;
                OnPropertyChanged("isNew");
            }
        }

        public bool isDirty
        {
            get
            {
                return _isDirty;
            }
            set
            {
                _isDirty = value;
                // Raises its own notification without re-marking the group dirty, because
                // OnPropertyChanged skips "isDirty".
                OnPropertyChanged("isDirty");
            }
        }



        #endregion
    }
}
