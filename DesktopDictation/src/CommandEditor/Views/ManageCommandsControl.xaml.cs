/*
 * Wizard page that lists command groups through a GroupsViewModel built from the supplied groups
 * and used as the DataContext. When the view model requests a new group, the page opens
 * DataEntryWindow with a CommandGroupEdit and passes a non-null result back to the view model.
 * Loading the page refreshes the group controls. Mouse movement over the list records the
 * GroupControl under the pointer, using a bounds test against the pointer position.
 * NextButtonEnabled and DoneButtonVisible are separate members that always return false.
 */
namespace DesktopDictation.CommandEditor.Views
{
    using DesktopDictation.CommandEditor.Controls;
    using DesktopDictation.CommandEditor.ViewModels;
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Interop;
    using System.Windows.Media;
    using System.Windows.Threading;
    using DesktopDictation.CommandEditor.Interfaces;

    /// <summary>
    /// Interaction logic for ManageCommandsControl.xaml
    /// </summary>
    public partial class ManageCommandsControl : BaseControl 
    {
        /// <summary>
        /// The last GroupControl found under the pointer; it keeps its old value when the pointer
        /// is over none.
        /// </summary>
        private GroupControl _grpControl;
        private GroupsViewModel _groupViewModel;

        #region Properties
        public GroupsViewModel GroupViewModel
        {
            get { return _groupViewModel; }
        }
        #endregion

        #region Contructors
        public ManageCommandsControl(Models.Groups gps) 
        {
            InitializeComponent();
            this.CommandItemsControl.MouseMove += CommandItemsControl_MouseMove;
            _groupViewModel = new GroupsViewModel(gps);
            // The handler is attached before the view model becomes the DataContext, so requests
            // from the view always reach AddNewGroup.
            _groupViewModel.AddNewGroup_Action += AddNewGroup;

            this.Loaded += ManageCommandsControl_Loaded;
            this.DataContext = _groupViewModel;
        }
        #endregion
        #region Methods
        private void AddNewGroup(string groupName)
        {
            DataEntryWindow wnd = new DataEntryWindow(new CommandGroupEdit(), "Add a Group");
            wnd.ShowDialog();
            
            // A null ReturnValue means the dialog was cancelled, so no group is added.
            if (wnd.ReturnValue != null)
            {
                _groupViewModel.AddNewGroup((Models.Group)wnd.ReturnValue);
            }
        }

        /// <summary>
        /// Returns the index of the item under the pointer. If no item is hit, it returns the last
        /// index, and -1 for an empty list. For example, with three items and no hit the result is
        /// 2.
        /// </summary>
        private int GetCurrentIndex(GetPositionDelegate getPosition)
        {
            int index = -1;
            for (int i = 0; i < CommandItemsControl.Items.Count; ++i)
            {
                // The last index is reassigned on every pass, so it becomes the result whenever
                // the loop finishes without a hit.
                index = this.CommandItemsControl.Items.Count - 1;
                ListViewItem item = GetListViewItem(i);
                if (this.IsMouseOverTarget(item, getPosition))
                {
                    index = i;
                    break;
                }
            }

            return index;
        }

        /// <summary>
        /// Both the descendant bounds and the pointer position are expressed relative to the
        /// target, so the containment test compares values in the same coordinate space.
        /// </summary>
        private bool IsMouseOverTarget(Visual target, GetPositionDelegate getPosition)
        {
            Rect bounds = VisualTreeHelper.GetDescendantBounds(target);
            Point mousePos = getPosition((IInputElement)target);
            return bounds.Contains(mousePos);
        }

        private ListViewItem GetListViewItem(int index)
        {
            // Until the item containers have been generated, no ListViewItem exists for any index,
            // so null is returned.
            if (this.CommandItemsControl.ItemContainerGenerator.Status != System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
                return null;

            ListViewItem item = this.CommandItemsControl.ItemContainerGenerator.ContainerFromIndex(index) as ListViewItem;
            return item;
        }

        private void CommandItemsControl_MouseMove(object sender, MouseEventArgs e)
        {
            int index = -1;

            index = this.CommandItemsControl.Items.Count - 1;

            // The foreach casts every item to GroupControl and throws if the list holds anything
            // else.
            foreach (GroupControl item in this.CommandItemsControl.Items)
            {
                
                // e.GetPosition is passed as the delegate, so the pointer position is taken
                // relative to each item in turn.
                if (IsMouseOverTarget(item, e.GetPosition))
                {
                    _grpControl = (GroupControl)item;
                    break;
                }
            }
        }

        /// <summary>
        /// Group controls are refreshed on Loaded, once the control is part of the visual tree.
        /// </summary>
        private void ManageCommandsControl_Loaded(object sender, RoutedEventArgs e)
        {
            this._groupViewModel.RefreshGroupControls();
        }

        #endregion Methods

        #region IWizardPage Members
        
        public bool NextButtonEnabled
        {
            get { return false; }
        }

        public bool DoneButtonVisible
        {
            get { return false; }
        }

        #endregion

        /// <summary>
        /// The signature matches MouseEventArgs.GetPosition, so that method can be passed directly
        /// to the hit-test helpers.
        /// </summary>
        private delegate Point GetPositionDelegate(IInputElement element);
    }
}
