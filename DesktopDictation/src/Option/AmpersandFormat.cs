namespace DesktopDictation.Option
{

  /// <summary>
  /// Summary description for AmpersandFormat.
  /// </summary>
  public class AmpersandFormat : OptionPunctuationProperty
  {

    /// <summary>
    /// Inherits the "asDictated" and "textual" choices; the default is as dictated.
    /// </summary>
    public AmpersandFormat() : base()
    {
      Name = "ampersandFormat";
    }
  }
}
