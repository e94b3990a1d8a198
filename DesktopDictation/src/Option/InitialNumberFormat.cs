namespace DesktopDictation.Option
{
  /** Sets the user preference for the initial number format.  The default is numeric. **/
  public class InitialNumberFormat : OptionStringProperty 
  {

    public InitialNumberFormat() : base()
    {
      Name = "initialNumberFormat";
      // The stored keys map by index to the example phrases shown to the user.
      Values = new string[] { "numeric" , "spelledOut" };
      Choices = new string[] { "12 days ago...", "Twelve days ago..."};
      // Numeric by default, e.g. "12 days ago" rather than "Twelve days ago".
      Value = Values[0];
    }
  }
}
