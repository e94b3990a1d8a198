/*
 * Code-behind for the group edit view: it builds a GroupEditViewModel, with or without an existing
 * group, and binds the view directly to that view model's CommandGroup rather than to the view
 * model itself.
 */
using System.Windows.Controls;
using DesktopDictation.CommandEditor.Interfaces;
using System.Windows;
using DesktopDictation.CommandEditor.Models;
using DesktopDictation.CommandEditor.ViewModels;

using System;
namespace DesktopDictation.CommandEditor.Views {
    /// <summary>
    /// View for editing a command group
    /// </summary>
    public partial class CommandGroupEdit : UserControl, IFDReturnValue {
        GroupEditViewModel groupEditViewModel;



        public CommandGroupEdit() {
            InitializeComponent();
            
            groupEditViewModel = new GroupEditViewModel();

            this.DataContext = groupEditViewModel.CommandGroup;
        }

        public CommandGroupEdit(Group group) {
            InitializeComponent();
            groupEditViewModel = new GroupEditViewModel(group);
            this.DataContext = groupEditViewModel.CommandGroup;
        }

        #region IFDReturnValue
        public object ReturnValue {
            get {
                // Callers get back the same CommandGroup object the view is bound to.
                return groupEditViewModel.CommandGroup;
            }
            set {
                throw new NotImplementedException();
            }
        }

        #endregion
    }
}
