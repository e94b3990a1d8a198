using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using DesktopDictation.Controls.OptionsDialog;

namespace DesktopDictation.Option
{
    public class PunctuationHelper : ComboBoxPropertyHelper
    {

        public override ITypedProperty getTypedProperty()
        {
            var aProp = new AutoPunctLevel();
            return aProp;
        }

        /// <summary>
        /// Overrides the base list with the property's two values: 1 (automatic punctuation) and 0
        /// (none).
        /// </summary>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(new List<string>() { "1", "0" }.ToArray());
        }
    }
}
