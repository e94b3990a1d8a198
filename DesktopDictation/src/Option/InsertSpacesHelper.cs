/*
 * Supplies a SpacesAfterSentenceEnd as the typed property behind its options combo box.
 */
using System.Windows;
using DesktopDictation.Controls.OptionsDialog;

namespace DesktopDictation.Option
{
    public class InsertSpacesHelper : ComboBoxPropertyHelper
    {

        public override ITypedProperty getTypedProperty()
        {
            var aProp = new SpacesAfterSentenceEnd();
            return aProp;
        }
    }
}
