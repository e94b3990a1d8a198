/*
 * Models one editable command: a name, the Group that owns it, and an ordered CommandSteps list
 * built from macro actions. Changing CommandName raises PropertyChanged and, when a handler is
 * attached, marks the command dirty through the IObjectState flags. Clone builds a copy for
 * another group with fresh step objects, and GroupViewModel uses it when a command is dragged
 * between groups.
 */
using System;
using System.ComponentModel;
using DesktopDictation.CommandEditor.Interfaces;

namespace DesktopDictation.CommandEditor.Models
{
    public class Command : INotifyPropertyChanged, IObjectState
    {
        public Group Owner {
            get { return _owner; }
            set { _owner = value; }
        }
        public String CommandName {
            get { return _commandName; }
            set 
            { 
                _commandName = value;
                OnPropertyChanged("CommandName");
            }
        }


        public override string ToString()
        {
            return _commandName;
        }
        #region ctors

        /// <summary>
        /// Only this constructor sets the state flags, to new and not dirty; the other constructors
        /// leave both false.
        /// </summary>
        public Command()
        {
            isNew = true;
            isDirty = false;
        }

        public Command(Group owner)
        {
            _owner = owner;

        }

        /// <summary>
        /// The action must be a DesktopDictation.Macros.ActionSequence, or the cast throws
        /// InvalidCastException. Each of its actions becomes one CommandStep, in the same order.
        /// </summary>
        public Command(Group owner, DesktopDictation.Macros.Action action)
        {
            _owner = owner;
            foreach (DesktopDictation.Macros.Action a in ((DesktopDictation.Macros.ActionSequence) action).actions)
            {
                Steps.Add(new CommandStep(a));
            }
        }

              
        public static Command Clone(Command commandToClone, Group group)
        {
            Command newCommand = new Command(group);
            newCommand.CommandName = commandToClone.CommandName;
            // A new list is assigned so the clone never shares the source's list. Each step is
            // rebuilt from the source step's Action. Setting CommandName above raises no event
            // because nothing has subscribed yet, so the clone stays not dirty.
            newCommand._steps = new CommandSteps();

            foreach (CommandStep asc in commandToClone.Steps)
            {
                newCommand._steps.Add(new CommandStep(asc.Action));
            }
            return newCommand;
 
        }
        #endregion


        #region Data fields

        private Group _owner;
        private String _commandName;
        private CommandSteps _steps;
        
        
        #endregion

        /// <summary>
        /// Created on first read, so callers never get null. There is no setter, so the list
        /// instance is replaced only inside this class.
        /// </summary>
        public CommandSteps Steps 
        {
            get {
                if (_steps == null)
                {
                    _steps = new CommandSteps();
                }
                return _steps;
            }
        }

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
 
        /// <summary>
        /// isDirty is set only when at least one handler is attached; with no subscribers, a change
        /// leaves it as it was.
        /// </summary>
        public  void OnPropertyChanged(String propertyName)
        {

            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                isDirty = true;
            }

        }
        #endregion

        #region IObjectState

        private Boolean _isNew;        
        private Boolean _isDirty;

        public bool isNew
        {
            get { return _isNew; }
            set { _isNew = value; }
        }

        public bool isDirty
        {
            get { return _isDirty; }
            set { _isDirty = value; }
        }

        #endregion
    }
}
