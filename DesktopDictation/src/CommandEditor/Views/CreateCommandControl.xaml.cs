/*
 * Hosts the snippet-naming page of the command editor. The constructor builds a
 * CreateCommandViewModel over the supplied groups, binds it as DataContext and sets the back
 * target to CreateOrManageCommandsControl. The view model asks for a new group through
 * AddNewGroup_Action, which opens a modal DataEntryWindow and hands any entered Group back to it.
 * On Loaded the default group is selected, and moving to the next page resets the view model's
 * next-page state.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DesktopDictation.CommandEditor.Controls;
using DesktopDictation.CommandEditor.Models;

namespace DesktopDictation.CommandEditor.Views
{
    /// <summary>
    /// Command, add, edit or remove control
    /// </summary>
    public partial class CreateCommandControl : BaseControl
    {
        private readonly ViewModels.CreateCommandViewModel _createCommandViewModel;

        /// <summary>
        /// Constructor
        /// </summary>
        public CreateCommandControl(Groups gps, bool ResetCommand)
            : base()
        {
            InitializeComponent();

            PreviousType = typeof(CreateOrManageCommandsControl);

            _createCommandViewModel = new ViewModels.CreateCommandViewModel(gps);

            _createCommandViewModel.AddNewGroup_Action += new Action<String>(AddNewGroup);

            HeaderText = "Name Your Snippet";

            this.DataContext = _createCommandViewModel;

            this.Loaded += new RoutedEventHandler(CreateCommandControl_Loaded);

            this.NextPageAdditionalAction += new EventHandler(CreateCommandControl_NextPageAdditionalAction);

            UiThreadUtil.assertIsMainUiThread();
        }

        private void CreateCommandControl_NextPageAdditionalAction(object sender, System.EventArgs e)
        {
            _createCommandViewModel.ResetNextPage();
        }

        private void AddNewGroup(String groupName)
        {
            DataEntryWindow dw = new DataEntryWindow(new CommandGroupEdit(), "Add a Group");
            dw.ShowDialog();
            // A null ReturnValue adds nothing; any other value is cast to Group, so it must be
            // one.
            if (dw.ReturnValue != null)
            {
                _createCommandViewModel.AddNewGroup((Group)dw.ReturnValue);
            }
        }

        private void CreateCommandControl_Loaded(object sender, RoutedEventArgs e)
        {
            _createCommandViewModel.SelectDefaultGroup(false);   
        }
    }
}
