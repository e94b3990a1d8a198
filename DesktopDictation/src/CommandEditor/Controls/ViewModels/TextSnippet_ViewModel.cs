/*
 * Wraps one command step's text action value for WPF binding. The constructor casts the step's
 * ActionValue to TextActionValue, so a step holding another kind of value throws
 * InvalidCastException, and a null step throws NullReferenceException. Validation always reports
 * no error.
 */
using System.ComponentModel;
using DesktopDictation.CommandEditor.Models;
using DesktopDictation.CommandEditor.ActionValues;

namespace DesktopDictation.CommandEditor.Controls.ViewModels
{
    public class TextSnippet_ViewModel : INotifyPropertyChanged, IDataErrorInfo 
    {
        private TextActionValue _textActionVal;

        /// <summary>
        /// The setter raises no PropertyChanged, so replacing the value does not refresh bound
        /// views.
        /// </summary>
        public TextActionValue TextActionVal
        {
            get 
            {
                return _textActionVal;
            }
            set
            {
                _textActionVal = value;
            }
        }


        public TextSnippet_ViewModel(CommandStep step)
        {
            TextActionVal = (TextActionValue)step.ActionValue;
        }



        #region NotifyProperyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region IDataErrorInfo Members

        /// <summary>
        /// Empty for the whole object and for every column, so binding validation never flags an
        /// error.
        /// </summary>
        public string Error
        {
             get { return ""; }
        }

        public string this[string columnName]
        {
            get 
            { 
                return "";
            }
        }

        #endregion
    }
}
