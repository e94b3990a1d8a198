/*
 * Wizard page that asks whether to work on text snippets or commands. It builds its view model
 * from the supplied groups, hides the Next button and must be created on the main UI thread. It
 * copies the view model's next page once and binds the view to that view model.
 */
namespace DesktopDictation.CommandEditor.Views
{
    using DesktopDictation.CommandEditor.Controls;
    using DesktopDictation.CommandEditor.Interfaces;
    using DesktopDictation.CommandEditor.Models;
    using DesktopDictation.CommandEditor.ViewModels;
    using System.Windows;
    using System.Windows.Controls;

    public partial class CommandTypeSelectionControl :  BaseControl 
    {
        private CommandTypeSelectionControl_ViewModel vm;

        public CommandTypeSelectionControl(Groups _gps) 
        {
            this.vm = new CommandTypeSelectionControl_ViewModel(_gps);

            this.NextPageButtonIsVis = false;

            UiThreadUtil.assertIsMainUiThread();

            this.InitializeComponent();
            // NextPage is read once here, so a later change to vm.NextPage is not reflected on
            // this control.
            this.NextPage = vm.NextPage;
            this.HeaderText = "Text Snippets or Commands?";

            this.DataContext = vm;
        }
    }
}
