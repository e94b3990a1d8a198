/*
 * Defines the monthDayFormat date option with nine formats, replacing the ten that
 * OptionDateProperty sets, since the base constructor runs first.
 */
namespace DesktopDictation.Option
{

  /// <summary>
  /// Summary description for MonthDayFormat
  /// </summary>
  public class MonthDayFormat : OptionDateProperty
  {
    public MonthDayFormat() : base ()
    {
      Name  = "monthDayFormat";
      // Value is not set here, so it keeps the base constructor's pick, "alphaLong", shown in this
      // list as "January, 1".
      Values = new string[] 
      {
        "asDictated" , 
        "alphaOrdinal" , 
        "alphaOrdinalNoComma" ,
        "alphaLong" ,
        "alphaLongNoComma" ,
        "alphaLongLittleEndian" ,
        "alphaShort" ,
        "alphaShortNoComma" ,
        "numeric"
      };
      Choices = new string[] 
      {
        "As Dictated",
        "January, 1st",
        "January 1st",		      
        "January, 1",
        "January 1",
        "1 January",
        "Jan, 1",
        "Jan 1",
        "1/1"
      };
    }
  }
}
