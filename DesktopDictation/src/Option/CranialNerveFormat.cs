/*
 * Defines the cranialNerveFormat string option with arabic and roman values, defaulting to arabic.
 */
namespace DesktopDictation.Option
{

  /// <summary>
  /// Summary description for CranialNerveFormat
  /// </summary>
  public class CranialNerveFormat : OptionStringProperty
  {
    public CranialNerveFormat()  : base()
    {
        Name = "cranialNerveFormat";
        Values = new string[] { "arabic", "roman" };
        // Labels pair with Values by position.
        Choices = new string[] { "Arabic (1-12)", "Roman (I-XII)" };
        Value = Values[0];

    }
  }
}
