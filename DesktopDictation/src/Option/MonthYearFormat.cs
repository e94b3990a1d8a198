/*
 * Defines the monthYearFormat date option, replacing the base date lists with seven month-and-year
 * formats whose labels pair with Values by position.
 */
namespace DesktopDictation.Option
{
  /// <summary>
  /// Summary description for MonthYearFormat
  /// </summary>
  public class MonthYearFormat : OptionDateProperty
  {
    public MonthYearFormat() : base ()
    {
      Name = "monthYearFormat";
      // Value keeps the base default "alphaLong", listed here as "January, 2005".
      Values = new string[] 
      { 
        "asDictated", 
        "alphaLong", 
        "alphaLongNoComma", 
        "alphaShort", 
        "alphaShortNoComma", 
        "numeric", 
        "numericShort"
      };
      Choices = new string[] 
      { 
        "As Dictated" , 
	      "January, 2005",
        "January 2005",
        "Jan, 2005",
        "Jan 2005",
        "01/2005",
        "1/05"
      };
    }
  }
}
