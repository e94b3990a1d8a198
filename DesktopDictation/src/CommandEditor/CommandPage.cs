/*
 * Groups one wizard navigation step: the next page type, the previous control and its event
 * arguments.
 */
using System;
using System.Windows.Controls;
using DesktopDictation.CommandEditor.Controls;

namespace DesktopDictation.CommandEditor
{
  public class CommandPage
  {
    public Type nextPage;
    public BaseControl prevPage;
    public CommandWizardArgs eventArgs;
  }
}
