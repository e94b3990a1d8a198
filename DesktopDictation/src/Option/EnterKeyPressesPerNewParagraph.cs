/*
 * Defines dictation formatting options as small OptionIntProperty, OptionBoolProperty and
 * OptionStringProperty subclasses. Each constructor only sets a name, the allowed Values, display
 * Choices where present, and a default. Where Choices is given, it lists display text in the same
 * order as Values, and the default is picked by indexing into Values.
 */
using DesktopDictation;

namespace DesktopDictation.Option
{
    public class EnterKeyPressesPerNewParagraph : OptionIntProperty
    {
        public EnterKeyPressesPerNewParagraph()
        {
            this.Name = PropertyNames.EnterKeyPressesPerNewParagraph;

            // Choices reuses the Values array, so the numbers themselves are shown. Values[1]
            // makes the default 2.
            this.Values = new int[] { 1, 2};
            this.Choices = this.Values;
            this.Value = Values[1];
        }
    }

    public class SpacesAfterSentenceEnd : OptionIntProperty
    {
        public SpacesAfterSentenceEnd()
        {
            this.Name = PropertyNames.SpacesAfterSentenceEnd;

            this.Values = new int[] { 1, 2 };
            this.Choices = this.Values;
            // As above, the default is Values[1], that is 2.
            this.Value = Values[1];
        }
    }
    
    public class AutomaticallySleep : OptionIntProperty
    {
        public AutomaticallySleep()
        {
            // Only a name and a default are set here; no Values or Choices lists are given.
            Name = "DD.AutomaticallySleep";
            Value = 15;
        }
    }

    public class DisplayResultsAtCursor : OptionBoolProperty
    {
        public DisplayResultsAtCursor()
        {
            Name = "DD.DisplayResultsAtCursor";
            // The default is true.
            Value = true;
        }
    }

    public class PercentFormat : OptionStringProperty
    {
        public PercentFormat()
        {
            Name = "percentFormat";
            Values = new string[] { "textual", "symbolic" };
            Choices = new string[] { "Percent", "%" };
            // Values[1] is "symbolic", whose display text is "%".
            Value = Values[1]; //->  "symbolic";
        }
    }

    public class DateFormat : OptionStringProperty
    {
        public DateFormat()
        {
            Name = "dateFormat";
            Values = new string[] {  "asDictated", "alphaLong", "alphaLongNoComma", "alphaLongLittleEndian", 
                "alphaShort", "alphaShortNoComma", "alphaOrdinal", "alphaOrdinalNoComma", "numeric", "numericShort"};

            // Ten values and ten display samples, matched by position. For example, "numericShort"
            // is shown as "1/1/70".
            Choices = new string[] {"As Dictated", "January 1, 1970", "January 1 1970", "1 January 1970", 
                "Jan 1, 1970", "Jan 1 1970", "January 1st, 1970", "January 1st 1970", "1/1/1970", "1/1/70"};
    
            Value = Values[1];// "alphaLong"
        }
    }

    public class TimeFormat : OptionStringProperty
    {
        public TimeFormat()
        {
            Name = "timeFormat";
            Values = new string[] { "numeric12", "numeric24", "military" };
            Choices = new string[] {"1:00 p.m.", "13:00", "1300 hours"  };
            // Values[0] is "numeric12", shown as "1:00 p.m.".
            Value = Values[0]; // numeric12
        }
    }

    public class TemperatureFormat : OptionStringProperty
    {
        public TemperatureFormat()
        {
            Name = "temperatureFormat";
            Values = new string[] { "symbolic", "textual" };
            Choices = new string[] { "°", "Degrees" };

            // Values[0] is "symbolic", shown as "°".
            Value =  Values[0];
        }
    }

    public class RangeFormat : OptionStringProperty
    {
        public RangeFormat()
        {
            Name = "rangeFormat";
            Values = new string[] { "symbolic", "writtenNumeric" };
            Choices = new string[] { "1-10", "1 to 10" };
            // The default is shown as "1-10".
            Value = Values[0]; //-> "symbolic";
        }
    }

    public class OrdinalFormat : OptionStringProperty
    {
        public OrdinalFormat()
        {
            Name = "ordinalFormat";
            Values = new string[] { "numeric", "spelledOut" };
            Choices = new string[] { "1st, 2nd, 3rd", "First, Second, Third" };
            // The default is shown as "1st, 2nd, 3rd".
            Value = Values[0]; //-> "numeric";
        }
    }

    public class MeasurementAbbreviation : OptionStringProperty
    {
        public MeasurementAbbreviation()
        {
            this.Name = "AbbreviationGroup::measurements";
            this.Values = new string[] { "abbreviate", "expand" };
            this.Choices = new string[] { "Abbreviated (cm, ml, etc)", "Expanded (centimeter, milliliter, etc)" };
            // Values[1] is "expand", so measurements default to the expanded wording.
            this.Value = Values[1];
        }
    }



}
