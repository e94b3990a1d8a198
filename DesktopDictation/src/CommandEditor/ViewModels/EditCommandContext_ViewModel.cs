/*
 * Backs the editor for one command's steps, presenting each step as a draggable control in
 * FDCommands. Controls are built from the command's existing steps on construction. Adding, moving
 * and removing a control applies the same change to Command.Steps, so the saved step order follows
 * the list. Raising a change for FDCommands also refreshes CommandsExistVisibility, because that
 * getter raises the visibility change each time it is read. As a wizard step, it points NextPage
 * at a page for creating a new command.
 */
using DesktopDictation.CommandEditor.Controls;
using DesktopDictation.CommandEditor.Models;
using DesktopDictation.WPF;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;

namespace DesktopDictation.CommandEditor.ViewModels
{
    public class EditCommandContext_ViewModel : INotifyPropertyChanged, DesktopDictation.CommandEditor.Interfaces.IWizardStep
    {
        private Command _command = null;
        /// <summary>
        /// Setting this raises no change and does not rebuild FDCommands; controls are built only
        /// in the constructor.
        /// </summary>
        public Command Command
        {
            get { return _command; }
            set { _command = value; }
        }

        public string NextPageButtonText
        {
            get { return "New Snippet"; }
        }

        #region Command Logic
        private DelegateCommand _addNewControl_Command = null;
        public DelegateCommand AddNewControl_Command
        {
            get
            {
                if (_addNewControl_Command == null)
                {
                    // Created once on first read; the parameter is cast to string and passed to
                    // AddNewControl_Action, which the owner must assign before the command runs.
                    _addNewControl_Command = new DelegateCommand("Add", (obj) => { if (_addNewControl_Command != null) AddNewControl_Action((String)obj); });
                }

                return _addNewControl_Command;
            }
        }

        public Action<string> AddNewControl_Action { get; set; }

        #endregion

        #region Visibility Logic
        /// <summary>
        /// Visible only while there are no controls; it is Collapsed as soon as one exists.
        /// </summary>
        public Visibility CommandsExistVisibility
        {
            get
            {
                if (_fdcommands.Count > 0)
                    return Visibility.Collapsed;

                return Visibility.Visible;
            }
        }
        #endregion

        #region UI Elements
        private ObservableCollection<DraggableFDCommandControl> _fdcommands = new ObservableCollection<DraggableFDCommandControl>();
        public ObservableCollection<DraggableFDCommandControl> FDCommands
        {
            get
            {
                // A binding that re-reads FDCommands after its change notice therefore also
                // re-evaluates CommandsExistVisibility.
                OnPropertyChanged("CommandsExistVisibility");
                return _fdcommands;
            }
        }

        public EditCommandContext_ViewModel(DesktopDictation.CommandEditor.Models.Command Command)
        {
            // A null command leaves _command unset and the list empty.
            if (Command != null)
            {
                _command = Command;

                // Only text snippet, key press and delay steps get a control; steps of other types
                // are not shown.
                foreach (DesktopDictation.CommandEditor.Models.CommandStep step in Command.Steps)
                {
                    if (step.StepType == CommandStep.CommandStepType.TextSnippet)
                    {
                        // Loaded steps pass false as the last argument, while controls made by
                        // NewControl(string) pass true.
                        _fdcommands.Add(new DraggableFDCommandControl(_command, new TextSnippet(step), false));
                    }
                    else if (step.StepType == CommandStep.CommandStepType.KeyPressSim)
                    {
                        _fdcommands.Add(new DraggableFDCommandControl(_command, new SimulateKeyPress(step), false));
                    }
                    else if (step.StepType == CommandStep.CommandStepType.Delay)
                    {
                        _fdcommands.Add(new DraggableFDCommandControl(_command, new Delay(step), false));
                    }
                }
            }
        }
        
        public void ResequenceCommands(DraggableFDCommandControl ctrl, int newIndex)
        {
            // -1 means the end; with 4 controls, -1 becomes 3. The control and its step are then
            // moved to that same index.
            int lindex = newIndex;
            if (lindex == -1)
                lindex = _fdcommands.Count - 1;

            _fdcommands.Move(_fdcommands.IndexOf(ctrl), lindex);
            _command.Steps.Move(_command.Steps.IndexOf(ctrl.ControlContent.CommandStep), lindex);
        }

        public DraggableFDCommandControl NewControl(string controlType)
        {
            FDCommandControl newControl = null;
            DesktopDictation.CommandEditor.Models.CommandStep newCommandStep = null;
            DesktopDictation.Macros.Action newAction = null;

            // Each type builds a macro action, wraps it in a step and wraps the step in its editor
            // control.
            if (controlType == "Text")
            {
                newAction = new DesktopDictation.Macros.ActionWordMacro();
                newCommandStep = new DesktopDictation.CommandEditor.Models.CommandStep(newAction);
                newControl = new TextSnippet(newCommandStep);
            }
            else if (controlType == "KeyPress")
            {
                newAction = new DesktopDictation.Macros.ActionPressKeys();
                newCommandStep = new DesktopDictation.CommandEditor.Models.CommandStep(newAction);
                newControl = new SimulateKeyPress(newCommandStep);
            }
            else if (controlType == "Delay")
            {
                // New delays start at 500 ms.
                newAction = new DesktopDictation.Macros.ActionWait();
                ((DesktopDictation.Macros.ActionWait)newAction).timeInMs = 500;
                newCommandStep = new DesktopDictation.CommandEditor.Models.CommandStep(newAction);
                newControl = new Delay(newCommandStep);
            }

            // The step is appended to the command at once, so it belongs to the command even
            // before its control is edited.
            _command.Steps.Add(newCommandStep);

            DraggableFDCommandControl container = new DraggableFDCommandControl(_command, newControl, true);
            _fdcommands.Add(container);
            OnPropertyChanged("FDCommands");
            return container;
        }

        /// <summary>
        /// Wraps a step the caller already has without adding it to Command.Steps; an unrecognised
        /// type adds no control but still raises the change.
        /// </summary>
        public void NewControl(string controlType, DesktopDictation.CommandEditor.Models.CommandStep step)
        {
            FDCommandControl newControl = null;
            if (controlType == "Text")
            {
                newControl = new TextSnippet(step);
            }

            if (controlType == "KeyPress")
            {
                newControl = new SimulateKeyPress(step);
            }

            if (controlType == "Delay")
            {
                newControl = new Delay(step);
            }

            if (newControl != null)
                _fdcommands.Add(new DraggableFDCommandControl(_command, newControl, false));

            OnPropertyChanged("FDCommands");
        }
        #endregion

        #region Property Changed
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region IWizardStep Members

        public void ResetNextPage()
        {
            // Each reset creates a fresh, empty Command as the parameter for the next page, and
            // the NextPage setter notifies bindings.
            NextPage = new CommandPage() { nextPage = typeof(DesktopDictation.CommandEditor.Views.CreateCommandControl),
                                                eventArgs = new CommandWizardArgs() { CommandParameter = new DesktopDictation.CommandEditor.Models.Command() } };

        }

        private CommandPage _nextPage = null;
        public CommandPage NextPage
        {
            get
            {
                return _nextPage;
            }
            set
            {
                _nextPage = value;
                OnPropertyChanged("NextPage");
            }
        }

        public bool ValidData()
        {
            // Always accepts, so this step never holds the wizard back.
            return true;
        }

        #endregion

        /// <summary>
        /// Removes the control and its step, so the step is not saved.
        /// </summary>
        internal void RemoveDraggableControl(DraggableFDCommandControl draggableFDCommandControl)
        {
            // Removing through the FDCommands getter also raises the CommandsExistVisibility
            // change.
            this.FDCommands.Remove(draggableFDCommandControl);
            _command.Steps.Remove(draggableFDCommandControl.ControlContent.CommandStep);
            OnPropertyChanged("FDCommands");
        }
    }
}
