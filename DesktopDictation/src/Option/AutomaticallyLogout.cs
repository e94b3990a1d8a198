namespace DesktopDictation.Option
{

  /** Option for automatic logout after a given amount of time **/
  public class AutomaticallyLogout : OptionIntProperty 
  {
    public AutomaticallyLogout() : base()
    {
      // The "DD." prefix sets this apart from the formatting option names.
      Name = "DD.AutomaticallyLogout";
      // Default delay is 15; the unit is not fixed in this class.
      Value = 15;
    }
  }
}
