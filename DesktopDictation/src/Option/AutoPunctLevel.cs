/*
 * Defines the autoPunctLevel float option, offering 1.0 or 0.0 as both the stored values and the
 * displayed choices, defaulting to 1.0.
 */
namespace DesktopDictation.Option
{

  /// <summary>
  /// Summary description for AutoPunctLevel
  /// </summary>
  public class AutoPunctLevel : OptionFloatProperty
  {
    public AutoPunctLevel() : base()
    {
      Name = "autoPunctLevel";
		
      Values = new float[] { 1.0f, 0.0f };
      Choices  = new float[] { 1.0f, 0.0f };
      Value = Values[0];
    }
  }
}
