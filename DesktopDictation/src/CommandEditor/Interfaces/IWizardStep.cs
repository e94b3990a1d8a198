/*
 * A wizard step that exposes its following page and lets that choice be reset.
 */
using System.Windows;
using System.Windows.Controls;
using DesktopDictation.CommandEditor.Controls;

namespace DesktopDictation.CommandEditor.Interfaces
{
    public interface IWizardStep
    {
        CommandPage NextPage { get; }

        void ResetNextPage();
 
    }

}
