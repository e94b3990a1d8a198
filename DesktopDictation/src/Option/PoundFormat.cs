namespace DesktopDictation.Option
{

  /// <summary>
  /// Summary description for PoundFormat.
  /// </summary>
  public class PoundFormat : OptionPunctuationProperty
  {
    /// <summary>
    /// Shares the punctuation presets with AmpersandFormat; the default is as dictated.
    /// </summary>
    public PoundFormat() : base()
    {
      Name = "poundFormat";
    }
  }
}
