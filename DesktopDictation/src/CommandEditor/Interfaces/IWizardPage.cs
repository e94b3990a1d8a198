/*
 * Gives a wizard page's header text, the page that follows it, and a settable previous-page type.
 */
using System;
using System.Windows.Controls;

namespace DesktopDictation.CommandEditor.Interfaces
{
    public interface IWizardPage
    {
        String HeaderText { get;}
        CommandPage NextPage { get; }
        Type PreviousType { get; set; }
    }
}
