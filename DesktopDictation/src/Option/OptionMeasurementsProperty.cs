/*
 * Abstract base for the measurement options, which all use the name measurementFormat, offering
 * space-separated or non-space-separated units and defaulting to space-separated.
 */
namespace DesktopDictation.Option
{
  /// <summary>
  /// Summary description for OptionMeasurementsProperty.
  /// </summary>
  public abstract class OptionMeasurementsProperty : OptionStringProperty
  {
     public OptionMeasurementsProperty() : base()
     {
            Values = new string[] { "spaceSeparated" , "nonSpaceSeparated"};
            Choices = new string[] { "Space Separated (21 cm)" , "Non-Space Separated (21cm)" };
            Value = Values[0];
     }
   }
}
