/*
 * Shows one command group and lets the user reorder its commands by dragging. The view model's
 * group, command and edit actions are routed back through this control, which calls the matching
 * view-model method or opens an edit dialog. A drag starts at the left-button press, which records
 * the pointer position and the command under it. It continues in the mouse-move handler once the
 * pointer passes the system drag threshold. It ends in the drop handler, which finds the list row
 * under the pointer and asks the view model to move the command there. The dragged command is held
 * in shared fields that are cleared on drop and on mouse leave.
 */
using DesktopDictation.CommandEditor.Models;
using DesktopDictation.CommandEditor.ViewModels;
using DesktopDictation.CommandEditor.Views;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace DesktopDictation.CommandEditor.Controls
{
    /// <summary>
    /// Interaction logic for GroupControl.xaml
    /// </summary>
    public partial class GroupControl : UserControl
    {
        private GroupViewModel gvm;

        public GroupControl(Groups gps, Group group)
        {
            InitializeComponent();
            // The view model is built over the group collection and given the group this control
            // shows; its action events are wired before DataContext is set.
            gvm = new GroupViewModel(gps) { Group = group };
            gvm.DeleteGroup += new Action<Group>(DeleteGroup);
            gvm.AddNewCommand += new Action(AddACommand);
            gvm.HideOrShowCommands += new Action(ToggleCommandsVisibility);
            gvm.DeleteCommand_Action += new Action<Command>(DeleteACommand);
            gvm.EditGroup_Action += new Action<Group>(GroupEdit);
            MainListView.PreviewMouseMove += new MouseEventHandler(MainListView_PreviewMouseMove);
            MainListView.DragEnter += new DragEventHandler(MainListView_DragEnter);
            MainListView.Drop += new DragEventHandler(MainListView_Drop);
            // ButtonGrid gets the same drag handlers as the list, so a drag can start or drop
            // there too; a drop there still resolves its index against the list rows.
            ButtonGrid.PreviewMouseMove += new MouseEventHandler(MainListView_PreviewMouseMove);
            ButtonGrid.DragEnter += new DragEventHandler(MainListView_DragEnter);
            ButtonGrid.Drop += new DragEventHandler(MainListView_Drop);
            this.DataContext = gvm;

        }

        private void GroupEdit(Group obj)
        {
            // Name and hint are saved first because the dialog edits the group object in place;
            // when the dialog leaves ReturnValue null, the saved values are written back to
            // gvm.Group.
            string sav_name = obj.GroupName;
            string sav_hint = obj.Hint;
            DataEntryWindow dew = new DataEntryWindow(new CommandGroupEdit(obj), "Edit Group");
            dew.ShowDialog();
            if (dew.ReturnValue == null)
            {
                gvm.Group.GroupName = sav_name;
                gvm.Group.Hint = sav_hint;
            }
        }

        private void DeleteGroup(Group obj)
        {
            gvm.RemoveGroupFromView(obj);
        }

        private void DeleteACommand(Command obj)
        {
            gvm.DeleteCommandFromGroup(obj);
        }

        private void AddACommand()
        {
            gvm.AddCommandToGroup();
        }

        private void ToggleCommandsVisibility()
        {
            gvm.ToggleCommandsView();
        }

        #region ListView
        /// <summary>
        /// Drag state shared by the handlers below: the press position, and the command and row the
        /// press landed on.
        /// </summary>
        Point startPoint;
        Command DragCommandObj = null;
        ListViewItem DragListViewItem = null;

        private void MainListView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The position is taken relative to the window (null argument), so the move handler
            // measures distance in the same frame.
            startPoint = e.GetPosition(null);
            // A click can land on an element deep inside a row, so the visual tree is walked up to
            // the enclosing ListViewItem.
            DragListViewItem = FindAnchestor<ListViewItem>((DependencyObject)e.OriginalSource);
            if (DragListViewItem != null)
            {
                DragCommandObj =
                    (Command)MainListView.ItemContainerGenerator.
                    ItemFromContainer(DragListViewItem);
                // Pressing on a row also selects its command in the view model.
                gvm.SelectedCommand = DragCommandObj;
            }
        }

        private void MainListView_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            Point mousePos = e.GetPosition(null);
            Vector diff = startPoint - mousePos;

            // Either axis past its threshold starts the drag; for example, if both thresholds were
            // 4, moving 3 right and 5 down would start it.
            if (e.LeftButton == MouseButtonState.Pressed &&
                (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance ||
                Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance))
            {
                if (DragCommandObj != null)
                {
                    DataObject dragData = new DataObject("Command", DragCommandObj);
                    // The "Command" format must match the one the drop handler reads; DoDragDrop
                    // returns once the drag ends.
                    DragDrop.DoDragDrop(DragListViewItem, dragData, DragDropEffects.Move);
                }
            }
        }

        /// <summary>
        /// Returns the element itself if it is a T, otherwise its nearest T ancestor, or null once
        /// the root is passed.
        /// </summary>
        private static T FindAnchestor<T>(DependencyObject current)
        where T : DependencyObject
        {
            do
            {
                if (current is T)
                {
                    return (T)current;
                }
                current = VisualTreeHelper.GetParent(current);
            }
            while (current != null);
            return null;
        }

        private void MainListView_Drop(object sender, DragEventArgs e)
        {
            if (e.Data == null)
            {
                MessageBox.Show("e.Data is null");
            }

            if (e.Data.GetDataPresent("Command"))
            {
                Command cmd = e.Data.GetData("Command") as Command;
                // e.GetPosition is passed as a delegate so each row can be tested in its own
                // coordinates.
                int index = this.GetCurrentIndex(e.GetPosition);
                gvm.ResequenceCommands(cmd, index);
                // Cleared so later mouse moves do not start another drag of the same command.
                DragCommandObj = null;
            }
        }

        private int GetCurrentIndex(GetPositionDelegate getPosition)
        {
            // Falls back to the last row when the pointer is over none; with 3 rows, a pointer
            // below them gives 2 and one over the second row gives 1, and an empty list gives -1.
            int index = this.MainListView.Items.Count - 1;
            for (int i = 0; i < this.MainListView.Items.Count; ++i)
            {
                ListViewItem item = this.GetListViewItem(i);
                if (item != null && this.IsMouseOverTarget(item, getPosition))
                {
                    index = i;
                    break;
                }
            }
            return index;
        }

        private bool IsMouseOverTarget(Visual target, GetPositionDelegate getPosition)
        {
            // Bounds and pointer are both in the row's own coordinate space, so a plain
            // containment test tells whether the pointer is inside it.
            Rect bounds = VisualTreeHelper.GetDescendantBounds(target);
            Point mousePos = getPosition((IInputElement)target);
            return bounds.Contains(mousePos);
        }

        private delegate Point GetPositionDelegate(IInputElement element);

        private ListViewItem GetListViewItem(int index)
        {
            // Until containers are generated every lookup returns null, so GetCurrentIndex falls
            // back to the last index.
            if (MainListView.ItemContainerGenerator.Status != System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
                return null;

            return MainListView.ItemContainerGenerator.ContainerFromIndex(index) as ListViewItem;
        }

        private void MainListView_DragEnter(object sender, DragEventArgs e)
        {

        }

        private void nextPage_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The command is handed to the view model first so that NextPage reflects it when the
            // navigation command runs with NextPage as its parameter.
            gvm.ResetNextLocation(e.Parameter as Command);

            NavigationCommands.NextPage.Execute(gvm.NextPage, this);
        }
        #endregion

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving the control drops the pending drag source, so coming back with the button
            // still held does not start a drag.
            DragCommandObj = null;
        }
    }
}
