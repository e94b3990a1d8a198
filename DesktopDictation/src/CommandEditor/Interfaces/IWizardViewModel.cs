/*
 * Holds a wizard's pages and its current and previous page. It can move forward to a given page,
 * step back once, or finish.
 */
using System.Collections.Generic;
using DesktopDictation.CommandEditor.Controls;
using System.Windows.Controls;

namespace DesktopDictation.CommandEditor.Interfaces
{
    public interface IWizardViewModel 
    {
        List<BaseControl> Pages { get; set; }

        BaseControl CurrentPage { get; set; }

        BaseControl PreviousPage { get; set; }


        void NextStep(CommandPage theNextPage);
        void PreviousStep();

        void Finish();
    }
}
