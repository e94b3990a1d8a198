/*
 * Names the spacingFormat string option; sets no values, choices or default here.
 */
namespace DesktopDictation.Option
{
  public class SpacingFormat : OptionStringProperty
  {

    public SpacingFormat() : base()
    {
      Name = "spacingFormat";
    }
  }
}
