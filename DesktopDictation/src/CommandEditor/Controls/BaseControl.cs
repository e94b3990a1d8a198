/*
 * Base WPF user control for command-editor wizard pages, holding page navigation and wizard-button
 * state. Most of that state lives in dependency properties so XAML bindings and styles can react
 * to changes. PreviousType and HeaderText are plain fields instead, so assigning them raises no
 * change notification. Subclasses set these values in their constructors, and the host can call
 * OnNextPageAdditionalAction to run extra work that subscribers attach to moving forward.
 */
namespace DesktopDictation.CommandEditor.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using DesktopDictation.CommandEditor.Interfaces;
    using System.Windows.Media;

    public class BaseControl : UserControl, IWizardPage
    {
        public BaseControl()
        {

        }

        /// <summary>
        /// Lets a subclass choose the Next button's visibility at construction instead of taking
        /// the registered default of false.
        /// </summary>
        public BaseControl(bool overRideShowNextButton)
        {
            // Writes through the dependency property, so this becomes a local value that takes
            // precedence over the metadata default and over style setters.
            this.NextPageButtonIsVis = overRideShowNextButton;
        }

        /// <summary>
        /// Each registration name matches its CLR wrapper below, which XAML bindings need in order
        /// to resolve the property. Defaults are IsEndPoint false, NextButtonColor null, NextPage
        /// null, PreviousPage null, Next hidden, Next text "Next", Done hidden, Back visible,
        /// AmIValid true and IsValid true.
        /// </summary>
        public static readonly DependencyProperty IsEndPointProperty = DependencyProperty.Register("IsEndPoint", typeof(bool), typeof(BaseControl), new UIPropertyMetadata(false));
        public static readonly DependencyProperty NextButtonColorProperty = DependencyProperty.Register("NextButtonColor", typeof(SolidColorBrush), typeof(BaseControl), new UIPropertyMetadata(null));
        public static readonly DependencyProperty NextPageProperty = DependencyProperty.Register("NextPage", typeof(CommandPage), typeof(BaseControl), new UIPropertyMetadata(null));
        public static readonly DependencyProperty PreviousPageProperty = DependencyProperty.Register("PreviousPage", typeof(BaseControl), typeof(BaseControl), new UIPropertyMetadata(null));
        public static readonly DependencyProperty NextPageButtonIsVisibleProperty = DependencyProperty.Register("NextPageButtonIsVis", typeof(bool), typeof(BaseControl), new UIPropertyMetadata(false));
        public static readonly DependencyProperty NextButtonTextProperty = DependencyProperty.Register("NextPageButtonText", typeof(string), typeof(BaseControl), new UIPropertyMetadata("Next"));
        public static readonly DependencyProperty DoneButtonIsVisibleProperty = DependencyProperty.Register("DoneButtonIsVis", typeof(bool), typeof(BaseControl), new UIPropertyMetadata(false));
        public static readonly DependencyProperty BackButtonIsVisibleProperty = DependencyProperty.Register("BackButtonIsVis", typeof(bool), typeof(BaseControl), new UIPropertyMetadata(true));
        public static readonly DependencyProperty AmIValidProperty = DependencyProperty.Register("AmIValid", typeof(bool), typeof(BaseControl), new UIPropertyMetadata(true));
        public static readonly DependencyProperty IsValidProperty = DependencyProperty.Register("IsValid", typeof(bool), typeof(BaseControl), new UIPropertyMetadata(true));

        /// <summary>
        /// Backing field only, not a dependency property, so bindings are not told when it changes.
        /// </summary>
        private Type _previousType = null;

        #region Methods

        #region IWizardPage Members

        public Type PreviousType
        {
            get
            {
                return _previousType;
            }
            set
            {
                _previousType = value;
            }
        }

        public bool IsEndPoint
        {
            get
            {
                return (bool)GetValue(IsEndPointProperty);
            }
            set
            {
                SetValue(IsEndPointProperty, value);
            }
        }

        public SolidColorBrush NextButtonColor
        {
            get
            {
                return (SolidColorBrush)GetValue(NextButtonColorProperty);
            }
            set
            {
                SetValue(NextButtonColorProperty, value);
            }
        }

        public CommandPage NextPage
        {
            get
            {
                return (CommandPage)GetValue(NextPageProperty);
            }
            set
            {
                SetValue(NextPageProperty, value);
            }
        }

        public BaseControl PreviousPage
        {
            get
            {
                return (BaseControl)GetValue(PreviousPageProperty);
            }
            set
            {
                SetValue(PreviousPageProperty, value);
            }
        }




        public bool NextPageButtonIsVis
        {
            get
            {
                return (bool)GetValue(NextPageButtonIsVisibleProperty);
            }
            set
            {
                SetValue(NextPageButtonIsVisibleProperty, value);
            }
        }

        public string NextPageButtonText
        {
            get
            {
                return (string)GetValue(NextButtonTextProperty);
            }
            set
            {
                SetValue(NextButtonTextProperty, value);
            }
        }

        public bool DoneButtonIsVis
        {
            get
            {
                return (bool)GetValue(DoneButtonIsVisibleProperty);
            }
            set
            {
                SetValue(DoneButtonIsVisibleProperty, value);
            }
        }



        public bool BackButtonIsVis
        {
            get
            {
                return (bool)GetValue(BackButtonIsVisibleProperty);
            }
            set
            {
                SetValue(BackButtonIsVisibleProperty, value);
            }
        }

        public bool AmIValid
        {
            get
            {
                return (bool)GetValue(AmIValidProperty);
            }
            set
            {
                SetValue(AmIValidProperty, value);
            }
        }

        public bool IsValid
        {
            get
            {
                return (bool)GetValue(IsValidProperty);
            }
            set
            {
                SetValue(IsValidProperty, value);
            }
        }

        #endregion

        #endregion
        
        public event EventHandler NextPageAdditionalAction;
        /// <summary>
        /// Raises NextPageAdditionalAction with this control as the sender and empty event
        /// arguments. It does nothing when there are no subscribers.
        /// </summary>
        public void OnNextPageAdditionalAction()
        {
            // Invoking an event that has no handlers would throw a NullReferenceException, so the
            // handler list is checked first.
            if (NextPageAdditionalAction != null)
                NextPageAdditionalAction(this, new EventArgs());
        }

        private string _headerText;
        /// <summary>
        /// Plain CLR property: subclasses set it in their constructors, and later changes are not
        /// pushed to bindings.
        /// </summary>
        public string HeaderText
        {
            get { return _headerText; }
            set { _headerText = value; }
        }
    }
}
