/*
 * Abstract base for temperature options, choosing between a degree symbol and the word Degrees,
 * with the symbol as default.
 */
namespace DesktopDictation.Option
{

  /// <summary>
  /// Summary description for OptionTemperatureProperty
  /// </summary>
  public abstract class OptionTemperatureProperty : OptionStringProperty
  {
    public OptionTemperatureProperty() : base()
    {
      Values = new string[] { "symbolic", "textual" };
      Choices = new string[] { "°", "Degrees" };
      Value = Values[0];
    }
  };
}
