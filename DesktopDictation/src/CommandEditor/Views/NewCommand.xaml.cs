/*
 * Code-behind for the view that edits one command's steps. It builds an
 * EditCommandContext_ViewModel for the given command, binds it as the DataContext, and wires each
 * step control's DeletedEvent back to the view model so deletions reach it. The step list supports
 * drag and drop. Pressing the mouse records a start point, and moving past the system drag
 * threshold starts a move drag that carries the step control under the format
 * "DraggableFDCommandControl". On drop, the view hit-tests the list's containers to find a target
 * index and asks the view model to resequence the steps.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using DesktopDictation.CommandEditor.Controls;
using Application = System.Windows.Application;
using MessageBox =  System.Windows.MessageBox;
using UserControl = System.Windows.Controls.UserControl;

namespace DesktopDictation.CommandEditor.Views
{
    /// <summary>
    /// Interaction logic for NewCommand.xaml
    /// </summary>
    public partial class EditCommandContext : BaseControl
    {
        private DesktopDictation.CommandEditor.ViewModels.EditCommandContext_ViewModel _createCommandViewModel;

        #region Properties

        /// <summary>
        /// Reads and writes through the view model, so the constructor must have run first.
        /// </summary>
        public DesktopDictation.CommandEditor.Models.Command CurrentCommand { get { return _createCommandViewModel.Command; } 
        set { _createCommandViewModel.Command = value; } 
        }

        #endregion

        #region ctors
        public EditCommandContext(DesktopDictation.CommandEditor.Models.Command currentCommand, bool showNextButton)
        {
            InitializeComponent();

            // A null command is allowed here: the header is left unchanged, and null is still
            // passed to the view model.
            if (currentCommand != null)
            {
                HeaderText = currentCommand.CommandName;
            }

            NextPageButtonIsVis = showNextButton;


            _createCommandViewModel = new ViewModels.EditCommandContext_ViewModel(currentCommand);
            // Step controls added later are subscribed in AddNewControl, and those already in
            // FDCommands are subscribed in the loop below, so every step control reports its
            // deletion.
            _createCommandViewModel.AddNewControl_Action += AddNewControl;
            // When the next-page action fires, the view model rebuilds its next page.
            NextPageAdditionalAction += new EventHandler(EditCommandContext_NextPageAdditionalAction);
            this.DataContext = _createCommandViewModel;
            //now subscribe to the existing controls. This establishes two-way communication
            //between the controls from the UI binding
            foreach (CommandEditor.Controls.DraggableFDCommandControl ctrl in _createCommandViewModel.FDCommands)
            {
                ctrl.DeletedEvent += new EventHandler(ChildDeleted);
            }

        }
        #endregion

        void EditCommandContext_NextPageAdditionalAction(object sender, EventArgs e)
        {
            _createCommandViewModel.ResetNextPage();
        }

        #region Context Menu
        /// <summary>
        /// The Create_Command_Context_Menu sends back some data for us to process.
        /// In this case we need to call the viewmodel to actually create the new command.
        /// </summary>
        private void AddNewControl(String type)
        {
            //pass it to the VM
            var newCtrl = _createCommandViewModel.NewControl(type);
            // The view model may return null, in which case nothing is subscribed.
            if (newCtrl != null)
            {
                newCtrl.DeletedEvent += new EventHandler(ChildDeleted);
            }
        }

        #endregion

        #region Draggable FDCommandControl Object Events

        void ChildDeleted(object sender, EventArgs e)
        {
            // The as cast gives null if some other kind of object raised the event, and that null
            // is passed on.
            _createCommandViewModel.RemoveDraggableControl(sender as CommandEditor.Controls.DraggableFDCommandControl);
        }
        #endregion

        #region Drag/Drop
        /// <summary>
        /// This is attached to the  collection control in the view
        /// </summary>
        private Point startPoint;

        private void CommandStep_ListView_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // This handler and PreviewMouseMove both call GetPosition(null), so their points share
            // one frame and their difference is how far the mouse has moved.
            startPoint = e.GetPosition(null);
        }

        private void CommandStep_ListView_PreviewMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            //if this is a text box - no need to drag the parent control around!
            if (e.OriginalSource.GetType() == typeof(System.Windows.Controls.TextBox))
            {
                // The check compares exact types, so a control derived from TextBox does not block
                // the drag.
                return;
            }
            Point position = e.GetPosition(null);
            Vector diff = startPoint - position;

            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // A drag starts once either axis passes the system minimum. For example, if that
                // minimum were 4 pixels, a move of 5 pixels left with no vertical movement would
                // start one.
                if (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance ||
                Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    System.Windows.Controls.ItemsControl listView = sender as System.Windows.Controls.ItemsControl;

                    // Get the dragged ListViewItem
                    var item = FindAnchestor<CommandEditor.Controls.DraggableFDCommandControl>((DependencyObject)e.OriginalSource);
                    if (item != null)
                    {
                        // The list's items are the step controls themselves, so ItemFromContainer
                        // maps the container found back to that control.
                        var newCommand = (DesktopDictation.CommandEditor.Controls.DraggableFDCommandControl)listView.ItemContainerGenerator.ItemFromContainer(item);
                        // Initialize the drag & drop operation
                        DataObject dragData = new DataObject("DraggableFDCommandControl", newCommand);
                        // DoDragDrop returns only when the drop finishes. The same format string
                        // must be used in Drop and DragEnter.
                        DragDrop.DoDragDrop(item, dragData, DragDropEffects.Move);
                    }
                }
            }
        }

        /// <summary>
        /// Checks current itself first and then each visual parent, returning null if no element of
        /// type T is found up to the root.
        /// </summary>
        private static T FindAnchestor<T>(DependencyObject current) where T : DependencyObject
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

        /// <summary>
        /// we need to tell the underlying object what to do!
        /// </summary>
        private void CommandStep_ListView_Drop(object sender, System.Windows.DragEventArgs e)
        {
            if (e.Data.GetDataPresent("DraggableFDCommandControl"))
            {
                //control the sequence here
                DesktopDictation.CommandEditor.Controls.DraggableFDCommandControl dfw = e.Data.GetData("DraggableFDCommandControl") as CommandEditor.Controls.DraggableFDCommandControl;
                // The index under the mouse, or the last index if the mouse is over no item.
                int currentIndex = GetCurrentIndex(new GetPositionDelegate(e.GetPosition));
                _createCommandViewModel.ResequenceCommands(dfw, currentIndex);
                // Marking the event handled stops it from routing any further.
                e.Handled = true;
            }

        }

        private int GetCurrentIndex(GetPositionDelegate getPosition)
        {
            // The default is the last index: with 3 items and no hit it returns 2, and with an
            // empty list it returns -1.
            int index = CommandStep_ListView.Items.Count - 1;
            for (int i = 0; i < CommandStep_ListView.Items.Count; i++)
            {
                CommandEditor.Controls.DraggableFDCommandControl item = GetListViewItem(i);
                if (IsMouseOverTarget(item, getPosition))
                {
                    index = i;
                    break;
                }
            }
            return index;
        }

        private bool IsMouseOverTarget(System.Windows.Media.Visual target, GetPositionDelegate getPosition)
        {
            // The bounds and the mouse position are both in the target's own coordinates, because
            // getPosition is called with the target.
            System.Windows.Rect bounds = System.Windows.Media.VisualTreeHelper.GetDescendantBounds(target);
            Point mousePos = getPosition((System.Windows.IInputElement)target);
            return bounds.Contains(mousePos);
        }

        private delegate Point GetPositionDelegate(System.Windows.IInputElement element);

        private CommandEditor.Controls.DraggableFDCommandControl GetListViewItem(int index)
        {
            // Returns null until the list has generated its containers, and also when the
            // container at index is not a step control.
            if (CommandStep_ListView.ItemContainerGenerator.Status != System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
                return null;
            else
                return CommandStep_ListView.ItemContainerGenerator.ContainerFromIndex(index) as CommandEditor.Controls.DraggableFDCommandControl;
        }

        private void CommandStep_ListView_DragEnter(object sender, System.Windows.DragEventArgs e)
        {
            // Refuses the drop when the data lacks the step format or when the list itself is the
            // event source; otherwise the effects are left as they were.
            if (!e.Data.GetDataPresent("DraggableFDCommandControl") || sender == e.Source)
            {
                e.Effects = DragDropEffects.None;
            }
        }
        #endregion
    }

    
}
