/*
 * Modal dialog that hosts a supplied UserControl and hands back a result after ShowDialog. The OK
 * handler reads the result from the content through IFDReturnValue, and the cancel handler leaves
 * it null. Callers therefore treat a null ReturnValue as cancelled, as
 * ManageCommandsControl.AddNewGroup does. A local Close command binding keeps the title-bar close
 * enabled, and a left-button drag on the grid moves the window.
 */
using System.Windows.Controls;
using DesktopDictation.CommandEditor.Interfaces;

namespace DesktopDictation.CommandEditor.Views
{
    using System.Windows;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for DataEntryWindow.xaml
    /// </summary>
    public partial class DataEntryWindow : Window
    {
        private string _windowHeader;
        #region Properties
        public string WindowHeader
        {
            get { return _windowHeader; }
        }
        #endregion

        #region Data 
        private object _returnValue;
        public object ReturnValue
        {
            get { return _returnValue; }
        }
        #endregion
        
        #region Contructors
        public DataEntryWindow()
        {
            InitializeComponent();
        }

        public DataEntryWindow(UserControl mainContent, string windowHeader)
        {
            // The header is stored before InitializeComponent, so it already has its value while
            // the XAML is loading.
            _windowHeader = windowHeader;
            InitializeComponent();

            // The passed control becomes the dialog's body, and the OK handler later casts it to
            // IFDReturnValue.
            this.MainContent.Content = mainContent;
            
            CommandBinding cb = new CommandBinding(ApplicationCommands.Close);
            cb.CanExecute += (sender, args) =>
            {
                //We've handled the command so it doesn't bubble on. It's purely for stoping 
                //the [X] being enabled on non top level modal forms
                args.CanExecute = args.Handled = true;
            };
            // Executing Close only closes the window, so ReturnValue keeps whatever value it
            // already had, which is null unless OK was clicked.
            cb.Executed += (sender, args) => this.Close();

            this.CommandBindings.Add(cb);
        }
        #endregion

        private void Grid_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is down, so other buttons are ignored.
            if (e.ChangedButton == MouseButton.Left)
                this.DragMove();
        }

        private string _controlType = string.Empty;
        public string ControlType
        {
            get { return _controlType; }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Throws an InvalidCastException if the hosted content does not implement
            // IFDReturnValue.
            _returnValue = ((IFDReturnValue)MainContent.Content).ReturnValue;
            this.Close();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // A null result tells the caller that the dialog was dismissed without a value.
            _returnValue = null;
            this.Close();
        }
    }
}
