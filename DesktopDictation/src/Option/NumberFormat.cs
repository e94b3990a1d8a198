namespace DesktopDictation.Option
{
  /** Sets the user preference for the number format.  The default is as dictated. **/
  public class NumberFormat : OptionStringProperty 
  {
    public NumberFormat() : base()
    {
      Name = "numberFormat";
      // "commaSeparatedGt9999" leaves 3000 bare but writes 250055 as 250,055.
      Values = new string[] { "asDictated" , "commaSeparated" , "commaSeparatedGt9999" };
      Choices = new string[] { "As dictated (250055 _ 3000)" , "Separate 1000s by comma (250,055 _ 3,000)" , "Separate 1000s by comma for numbers greater than 9999 (250,055 _ 3000)" };
      // As dictated by default; the three Choices entries align with these keys by index.
      Value = Values[0];
    }
  }
}
