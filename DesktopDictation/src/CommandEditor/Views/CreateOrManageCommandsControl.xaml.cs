/*
 * Builds the entry page for creating or managing text snippets. A CreateOrManageCommandsViewModel
 * over the given groups becomes the DataContext, and its NextPage value is handed to the base
 * control's NextPage at construction. When the base control fires NextPageAdditionalAction, the
 * view model's next-page state is reset.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DesktopDictation.CommandEditor.Controls;
using DesktopDictation.CommandEditor.Models;

namespace DesktopDictation.CommandEditor.Views
{
    /// <summary>
    /// Create or manage commands control
    /// </summary>
    public partial class CreateOrManageCommandsControl : BaseControl
    {
        private readonly ViewModels.CreateOrManageCommandsViewModel _modificationSelectionViewModel;

        /// <summary>
        /// Constructor
        /// </summary>
        public CreateOrManageCommandsControl(Groups gps)
            : base()
        {
            _modificationSelectionViewModel = new ViewModels.CreateOrManageCommandsViewModel(gps);
            // Read once here, so the base control starts with whatever next page the view model
            // holds at construction.
            NextPage = _modificationSelectionViewModel.NextPage;
            HeaderText = "Create or Manage Text Snippets";

            this.NextPageAdditionalAction += new EventHandler(CreateOrManageCommandsControl_NextPageAdditionalAction);
            this.DataContext = _modificationSelectionViewModel;

            UiThreadUtil.assertIsMainUiThread();

            InitializeComponent();
        }

        private void CreateOrManageCommandsControl_NextPageAdditionalAction(object sender, System.EventArgs e)
        {
            _modificationSelectionViewModel.ResetNextPage();
        }

    }
}
