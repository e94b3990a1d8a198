using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using DesktopDictation.Controls.OptionsDialog;
using DesktopDictation.Options;
using DesktopDictation.Properties;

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
        /// Overrides the base list, so the drop-down only ever offers the two strings "True" and
        /// "False".
        /// </summary>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(new List<string>() { "True", "False" }.ToArray());
        }
    }
}
