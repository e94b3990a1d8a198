/*
 * Builds the bar in code as one horizontal row: a display text, user and password fields, and
 * buttons for sign-in, recording, target and menu. Texts come from bindings on the data context,
 * and clicks call the view model, which passes them to the bar's logic.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace DesktopDictation.Pill
{
    /// <summary>
    /// The WPF view of the bar, bound to a WpfPillCtrlViewModel as its data context.
    /// </summary>
    public class WpfPillCtrl : UserControl
    {
        public WpfPillCtrl()
        {
            var bar = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(4) };
            var display = new TextBlock { VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(0, 0, 6, 0) };
            // A binding with no source resolves against the inherited DataContext, so setting the
            // view model later still fills the text.
            display.SetBinding(TextBlock.TextProperty, new Binding("DisplayText"));
            var user = new TextBox { Width = 90 };
            var password = new PasswordBox { Width = 90 };
            var signIn = new Button { Content = "Sign in" };
            // The fields and ViewModel are read only when the button is clicked, so the data
            // context can be set after construction.
            signIn.Click += (sender, e) => ViewModel.Login(user.Text, password.Password);
            var record = new Button();
            record.SetBinding(ContentProperty, new Binding("RecordingText"));
            record.Click += (sender, e) => ViewModel.Record();
            var target = new Button();
            target.SetBinding(ContentProperty, new Binding("TargetText"));
            target.Click += (sender, e) => ViewModel.DeactivateTarget();
            var menu = new Button { Content = "Menu" };
            menu.Click += (sender, e) =>
            {
                // The menu opens at the button's lower-left corner: a button at screen (200, 10)
                // that is 24 high gives (200, 34). The int casts drop fractions, because
                // PresenceCtrl takes a System.Drawing point.
                Point corner = menu.PointToScreen(new Point(0, menu.ActualHeight));
                ViewModel.ShowMenu(new System.Drawing.Point((int)corner.X, (int)corner.Y));
            };
            // The order of this array is the left-to-right order of the bar.
            foreach (UIElement child in new UIElement[] { display, user, password, signIn, record, target, menu })
            {
                bar.Children.Add(child);
            }
            Content = bar;
        }

        private WpfPillCtrlViewModel ViewModel
        {
            // DataContext must be a WpfPillCtrlViewModel, or the cast throws on the first click.
            get { return (WpfPillCtrlViewModel)DataContext; }
        }
    }
}
