/*
 * Hosts a wizard window bound to an IWizardViewModel. It handles forward and back navigation
 * through routed navigation commands, a finish action run through the view model, custom window
 * chrome (drag, minimize, maximize, resize) and slide-and-fade page animations. Going forward runs
 * the current page's extra action and takes the next page from the command parameter or from the
 * page itself. It then pushes the current page on a history stack and links the new page back to
 * it. Going back uses that history when a page's PreviousType differs from its linked previous
 * page, then asks the view model to step back. The first close is cancelled so the window can fade
 * out before it really closes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Shapes;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using DesktopDictation.NotificationDisplay;
using DesktopDictation.CommandEditor.Controls;
using DesktopDictation.CommandEditor.Interfaces;

namespace DesktopDictation.CommandEditor.Views
{
    /// <summary>
    /// Interaction logic for CommandWizard.xaml
    /// </summary>
    public partial class CommandWizard : Window
    {
        private IWizardViewModel _vm;
        /// <summary>
        /// Pages left by forward steps. Entries are popped only when back navigation must skip to a
        /// page of a page's PreviousType.
        /// </summary>
        private Stack<IWizardPage> _history = new Stack<IWizardPage>();
        /// <summary>
        /// Set between mouse down and mouse up on a resize rectangle. Resizeing_Form does nothing
        /// unless it is true.
        /// </summary>
        private bool ResizeInProcess;

        /// <summary>
        /// The view model serves both as the navigation target and as the DataContext. Command
        /// bindings are added after InitializeComponent.
        /// </summary>
        public CommandWizard(IWizardViewModel vm)
        {
            this.InitializeComponent();
            _vm = vm;
            this.DataContext = vm;
            PrepareCommandBindings();
        }

        private void PrepareCommandBindings()
        {
            // NextPage and PreviousPage go to this window's handlers, and both are always enabled.
            CommandBinding nextCommand = new CommandBinding(NavigationCommands.NextPage);
            nextCommand.CanExecute += nextCommand_CanExecute;
            nextCommand.Executed += nextCommand_Executed;
            this.CommandBindings.Add(nextCommand);

            CommandBinding prevCommand = new CommandBinding(NavigationCommands.PreviousPage);
            prevCommand.CanExecute += backCommand_CanExecute;
            prevCommand.Executed += backCommand_Executed;
            this.CommandBindings.Add(prevCommand);

        }

        private void minimizeWindow_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        private void minimizeWindow_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            WindowState = System.Windows.WindowState.Minimized;
        }

        private void maximizeWindow_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        /// <summary>
        /// Toggles between maximized and normal. A minimized window goes to maximized.
        /// </summary>
        private void maximizeWindow_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (WindowState == System.Windows.WindowState.Maximized)
            {
                WindowState = System.Windows.WindowState.Normal;
            }
            else 
            {
                WindowState = System.Windows.WindowState.Maximized;
            }
        }

        private void doneCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Finish runs first, so the info message and the close happen only if Finish returns
            // without throwing.
            _vm.Finish();
            Notification.ShowMessage(1042, null, "Commands have been saved and are ready to use.", Notification.Level.Info);
            Close();
        }

        private void nextCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            // Marking the query handled stops it from routing further.
            e.Handled = true;
        }

        private void backCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        private void nextCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The current page's extra action runs before the next page is chosen, so it can
            // affect that page's NextPage.
            _vm.CurrentPage.OnNextPageAdditionalAction();

            CommandPage thePage;
            // A parameter from the invoking element overrides the page's own NextPage. A
            // non-CommandPage parameter throws InvalidCastException.
            if (e.Parameter == null)
            {
                thePage = _vm.CurrentPage.NextPage;
            }
            else
            {
                thePage = (CommandPage)e.Parameter;
            }

            // The current page is pushed and captured before NextStep replaces CurrentPage, then
            // linked as the new page's PreviousPage. Example: going A to B leaves history [A] and
            // B.PreviousPage = A.
            _history.Push(_vm.CurrentPage);
            BaseControl p = _vm.CurrentPage;
            _vm.NextStep(thePage);
            _vm.CurrentPage.PreviousPage = p;
            AnimateNextSlide(false);
        }

        private void backCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Example: after A to B to C, where C.PreviousType is A's type, C.PreviousPage is B,
            // so B and then A are popped and C.PreviousPage becomes A. If no entry matches, Pop on
            // an empty stack throws InvalidOperationException. When the types already match, the
            // history is left untouched.
            if (_vm.CurrentPage.PreviousType != null)
            {
                if (_vm.CurrentPage.PreviousPage.GetType() != _vm.CurrentPage.PreviousType)
                {
                    IWizardPage p = _history.Pop();
                    while (p.GetType() != _vm.CurrentPage.PreviousType)
                    {
                        p = _history.Pop();
                    }
                    _vm.CurrentPage.PreviousPage = (BaseControl)p;
                }
            }
            _vm.PreviousStep();
            // Backward steps slide in from the left.
            AnimateNextSlide(true);

        }
       
        private void CloseCommandHandler(object sender, ExecutedRoutedEventArgs e)
        {
            Close();
           
        }
        

        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only the left button drags the window.
            if (e.ChangedButton == MouseButton.Left)
                DragMove();
        }

        /// <summary>
        /// Fades AnimatedGrid from 0 to 1 over 1 s while sliding its margins to 50 left and right
        /// over 550 ms. Top and bottom margins are kept. Forward example: with a window 800 wide,
        /// the grid starts at left 550 and right -550, keeping its width while off to the right.
        /// Backward example: with a grid 600 wide, it starts at left -650 and right 650, coming
        /// from the left.
        /// </summary>
        private void AnimateNextSlide(bool slidingLeft)
        {
            DoubleAnimation opacityAnim = new DoubleAnimation(0.0d, 1.0d, TimeSpan.FromSeconds(1.0d), FillBehavior.HoldEnd);
            opacityAnim.AccelerationRatio = .4;
            opacityAnim.DecelerationRatio = .6;
            Storyboard.SetTarget(opacityAnim, AnimatedGrid);
            Storyboard.SetTargetProperty(opacityAnim, new System.Windows.PropertyPath(UIElement.OpacityProperty));

            Thickness start = new Thickness(this.ActualWidth - 250, AnimatedGrid.Margin.Top, ((this.ActualWidth - 250) * -1), AnimatedGrid.Margin.Bottom);
            Thickness end = new Thickness(50, AnimatedGrid.Margin.Top, 50, AnimatedGrid.Margin.Bottom);

            if (slidingLeft)
            {
                start.Right = this.AnimatedGrid.ActualWidth + 50;
                start.Left = (this.AnimatedGrid.ActualWidth + 50) * -1;
            }

            ThicknessAnimation growThickness = new ThicknessAnimation();
            growThickness.From = start;
            growThickness.To = end;
            growThickness.DecelerationRatio = 1;
            growThickness.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 550));
            Storyboard.SetTarget(growThickness, AnimatedGrid);
            Storyboard.SetTargetProperty(growThickness, new PropertyPath(Grid.MarginProperty));

            Storyboard sb = new Storyboard();
            // Caps the storyboard at 60 frames per second.
            Timeline.SetDesiredFrameRate(sb, 60);
            sb.Children.Add(growThickness);
            sb.Children.Add(opacityAnim);

            sb.Begin();

        }

        /// <summary>
        /// The first close is cancelled and opacity fades to 0 over 0.5 s. When the fade completes,
        /// Close runs again and, with the handler removed, goes through.
        /// </summary>
        private void MainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Closing -= MainWindow_Closing; // avoid endless loop after calling Window.Close()

            e.Cancel = true;

            DoubleAnimation closingAnimation = new DoubleAnimation(0, TimeSpan.FromSeconds(0.5));
            closingAnimation.Completed += (s, _) => this.Close();
            this.BeginAnimation(UIElement.OpacityProperty, closingAnimation);
        }

        /// <summary>
        /// Only a Rectangle sender starts resizing. Capturing the mouse lets move and up events
        /// reach the rectangle even when the pointer leaves it.
        /// </summary>
        private void Resize_Init(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Rectangle senderRect = sender as Rectangle;
            if (senderRect != null)
            {
                ResizeInProcess = true;
                senderRect.CaptureMouse();
            }
        }

        private void Resize_End(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Rectangle senderRect = sender as Rectangle;
            if (senderRect != null)
            {
                ResizeInProcess = false;
                senderRect.ReleaseMouseCapture();
            }
        }

        /// <summary>
        /// The new size is the pointer position relative to the window plus 10, applied only if
        /// positive. Example: pointer X = 640 gives Width 650. The rectangle's name picks the axis,
        /// and any other name throws.
        /// </summary>
        private void Resizeing_Form(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (ResizeInProcess == true)
            {
                Rectangle senderRect = sender as Rectangle;
                if (senderRect != null)
                {
                    double width, height;
                    width = e.GetPosition(this).X;
                    height = e.GetPosition(this).Y;
                    senderRect.CaptureMouse();
                    switch (senderRect.Name)
                    {
                        case "ResizeWidth_Rect":
                            width += 10;
                            if (width > 0)
                                this.Width = width;
                            break;
                        case "ResizeHeight_Rect":
                            height += 10;
                            if (height > 0)
                                this.Height = height;
                            break;
                        case "ResizeWidthHeight_Rect":
                            height += 10;
                            width += 10;
                            if (height > 0)
                                this.Height = height;
                            if (width > 0)
                                this.Width = width;
                            break;
                        default:
                            throw new Exception("Unspecified Resize Element");
                    }
                }
            }
        }
    }
}
