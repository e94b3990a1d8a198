/*
 * Abstract base for punctuation options such as ampersandFormat and poundFormat, offering
 * asDictated or textual and defaulting to asDictated.
 */
namespace DesktopDictation.Option
{

  /// <summary>
  /// Summary description for OptionPunctuationProperty.
  /// </summary>
  public abstract class OptionPunctuationProperty : OptionStringProperty
  {
    public OptionPunctuationProperty()
        :base()
    {
      Values = new string[] { "asDictated" , "textual"};
      Choices = new string[]{ "As Dictated" , "Textual" };
      Value = Values[0]; 
    }
  }
}
