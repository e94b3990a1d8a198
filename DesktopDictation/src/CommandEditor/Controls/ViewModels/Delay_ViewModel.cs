/*
 * View model behind the delay editor: it exposes the step's action value as a DelayActionValue, so
 * the view binds directly to that object's Delay and AmIValid notifications.
 */
using System.ComponentModel;
using DesktopDictation.CommandEditor.ActionValue;
using DesktopDictation.CommandEditor.Interfaces;
using DesktopDictation.CommandEditor.Models;

namespace DesktopDictation.CommandEditor.Controls.ViewModels
{
  public class Delay_ViewModel : INotifyPropertyChanged
  {
    private DelayActionValue _delayActionVal;
    public DelayActionValue DelayActionVal
    {
      get { return _delayActionVal; }
      set { _delayActionVal = value; }
    }


    public Delay_ViewModel(CommandStep step)
    {
      // The cast throws InvalidCastException if the step's ActionValue is not a DelayActionValue,
      // so this view model only suits delay steps.
      DelayActionVal = (DelayActionValue) step.ActionValue;
    }

    #region delegates
    public event PropertyChangedEventHandler PropertyChanged;
    public void OnPropertyChanged(string propertyName)
    {
      if (PropertyChanged != null)
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }
    #endregion
  }
}
