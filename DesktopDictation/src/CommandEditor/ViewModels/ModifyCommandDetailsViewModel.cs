/*
 * Holds the command name that the details page binds to.
 */
namespace DesktopDictation.CommandEditor.ViewModels
{
  public class ModifyCommandDetailsViewModel
  {
    public string Name { get; set; }
  }
}
