/*
 * Wizard step for choosing a command type. It supplies page descriptors that tell the view which
 * control type to show next without holding any view instance. CommandsPage points to
 * ManageCommandsControl, NextPage to CreateOrManageCommandsControl, and both carry an empty
 * CommandWizardArgs.
 */
using DesktopDictation.CommandEditor.Interfaces;
using DesktopDictation.WPF;
using Page = System.Windows.Controls.Page;

namespace DesktopDictation.CommandEditor.ViewModels
{
    public class CommandTypeSelectionControl_ViewModel : IWizardStep
    {
        #region ctors

        /// <summary>
        /// The groups argument is not kept; this step holds no model state.
        /// </summary>
        public CommandTypeSelectionControl_ViewModel(Models.Groups _groups)
        {
        }
        #endregion
        #region Properties

        CommandPage _nextPage;
        CommandPage _commandsPage = new CommandPage()
                                     {
                                         nextPage = typeof(DesktopDictation.CommandEditor.Views.ManageCommandsControl),
                                         eventArgs = new CommandWizardArgs()
                                     };
        public CommandPage CommandsPage
        {
            get
            {
                {
                    return _commandsPage;
                }
            }
        }

       

        #endregion

        #region IWizardStep

        /// <summary>
        /// Returns the CommandPage object associated with this object
        /// </summary>
        public CommandPage NextPage
        {
            get 
            {
                // Built on first read and then reused, so every caller gets the same instance.
                if (_nextPage == null)
                {
                    _nextPage = new CommandPage()
                    {
                        nextPage = typeof(DesktopDictation.CommandEditor.Views.CreateOrManageCommandsControl),
                        eventArgs = new CommandWizardArgs()
                    };
                }
                return _nextPage;
            }
        }

        /// <summary>
        /// Always true, so the wizard can always leave this step.
        /// </summary>
        public bool ValidData()
        {
            return true;
        }
        #endregion


        /// <summary>
        /// Does nothing; NextPage keeps its first instance.
        /// </summary>
        public void ResetNextPage()
        {
        }
    }
}
