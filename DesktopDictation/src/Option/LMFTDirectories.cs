/*
 * Names the DD.LMFTDirectories string option; sets no values, choices or default here.
 */
namespace DesktopDictation.Option
{
  public class LMFTDirectories : OptionStringProperty 
  {
    public LMFTDirectories() : base() 
    {
      Name = "DD.LMFTDirectories";
    }
  }
}
