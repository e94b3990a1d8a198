/*
 * Serializable observable list of command steps, so bound views see additions and removals.
 */
using System;
using System.Collections.ObjectModel;

namespace DesktopDictation.CommandEditor.Models
{
  [Serializable]
  public class CommandSteps : ObservableCollection<CommandStep>
  {
    public CommandSteps(){}
  }
}
