using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace DesktopDictation.Controls.OptionsDialog
{
    /// <summary>
    /// The drop-down of an option in the options grid: it offers the option's choices, shows a
    /// stored value as its choice and stores a chosen one as its value.
    /// </summary>
    public abstract class ComboBoxPropertyHelper : StringConverter
    {
        public abstract ITypedProperty getTypedProperty();

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(Choices(getTypedProperty()));
        }

        /// <summary>
        /// A choice becomes the value stored for it; a value passes as it is.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            ITypedProperty property = getTypedProperty();
            int index = Array.IndexOf(Choices(property), value as string);
            if (index < 0)
            {
                return base.ConvertFrom(context, culture, value);
            }
            property.SetValueIndex(index);
            return property.GetValue();
        }

        /// <summary>
        /// A stored value is shown as its choice.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            ITypedProperty property = getTypedProperty();
            string[] choices = Choices(property);
            if (destinationType == typeof(string) && value is string)
            {
                try
                {
                    property.SetValue((string)value);
                }
                catch (FormatException)
                {
                    return value;
                }
                int index = property.GetValueIndex();
                if (index >= 0 && index < choices.Length)
                {
                    return choices[index];
                }
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        private static string[] Choices(ITypedProperty property)
        {
            return property.GetChoices().Cast<object>().Select(choice => Convert.ToString(choice, CultureInfo.InvariantCulture)).ToArray();
        }
    }
}
