/*
 * Holds a delay value as text, defaulting to "500", and raises PropertyChanged both for it and for
 * a validity flag so that bound editors refresh. The flag is recomputed after each Delay
 * notification and is true exactly when the text is non-empty.
 */
using System.ComponentModel;
using DesktopDictation.CommandEditor.Interfaces;
namespace DesktopDictation.CommandEditor.ActionValue
{
  public class DelayActionValue : IFDAction, INotifyPropertyChanged
  {
    private string _delay = "500";

    public string Delay
    {
      get { return _delay; }
      set
      {
        _delay = value;
        OnPropertyChanged("Delay");
        AmIValid = _delay.Length > 0;
      }
    }

    #region INotifyPropertyChanged Interface

    public event PropertyChangedEventHandler PropertyChanged;
    #endregion
    #region delegates
    public void OnPropertyChanged(string propertyName)
    {
      if (PropertyChanged != null)
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }
    #endregion
    private bool _amIValid;
    public bool AmIValid
    {
      get { return _amIValid; }
      set
      {
        _amIValid = value;
        OnPropertyChanged("AmIValid");
      }
    }
  }
}
