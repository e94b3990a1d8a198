/*
 * Four abstract bases for options kept as text, each turning the stored string into a typed Value
 * and back, so a store that holds only strings can carry ints, bools and floats. Each constructor
 * starts the option with empty Values and Choices.
 */
using System;
using System.Globalization;

namespace DesktopDictation.Option
{
    /// <summary>
    /// An option stored as a string. An option that sets no Values or Choices has none to offer,
    /// and its value is taken as it is.
    /// </summary>
    public abstract class OptionStringProperty : TypedProperty<string>
    {
        protected OptionStringProperty()
        {
            Values = new string[0];
            Choices = new string[0];
            Value = string.Empty;
        }

        public override string GetValue()
        {
            return Value;
        }

        public override void SetValue(string value)
        {
            Value = value;
        }
    }

    public abstract class OptionIntProperty : TypedProperty<int>
    {
        protected OptionIntProperty()
        {
            Values = new int[0];
            Choices = new int[0];
        }

        public override string GetValue()
        {
            // Invariant culture makes the text the same on every machine: 1234 is written "1234",
            // with no group separator.
            return Value.ToString(CultureInfo.InvariantCulture);
        }

        public override void SetValue(string value)
        {
            // A malformed value such as "abc" throws FormatException, and "3000000000" throws
            // OverflowException, out to the caller.
            Value = int.Parse(value, CultureInfo.InvariantCulture);
        }
    }

    public abstract class OptionBoolProperty : TypedProperty<bool>
    {
        protected OptionBoolProperty()
        {
            Values = new bool[0];
            Choices = new bool[0];
        }

        public override string GetValue()
        {
            // bool.ToString gives "True" or "False", which SetValue reads back.
            return Value.ToString();
        }

        public override void SetValue(string value)
        {
            // bool.Parse ignores case and surrounding white space but throws on "yes" or "1".
            Value = bool.Parse(value);
        }
    }

    public abstract class OptionFloatProperty : TypedProperty<float>
    {
        protected OptionFloatProperty()
        {
            Values = new float[0];
            Choices = new float[0];
        }

        public override string GetValue()
        {
            return Value.ToString(CultureInfo.InvariantCulture);
        }

        public override void SetValue(string value)
        {
            // Invariant culture reads "1.5" as 1.5 even where the machine's locale writes it as
            // "1,5".
            Value = float.Parse(value, CultureInfo.InvariantCulture);
        }
    }
}
