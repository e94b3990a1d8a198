/*
 * Wizard event data: a command parameter, a Next-button flag and a view-reset flag.
 */
using System;

namespace DesktopDictation.CommandEditor
{
  public class CommandWizardArgs : EventArgs
  {
    public Object CommandParameter { get; set; }

    public bool ShowNextButton { get; set; }

    public bool ResetView { get; set; }
  }
}
