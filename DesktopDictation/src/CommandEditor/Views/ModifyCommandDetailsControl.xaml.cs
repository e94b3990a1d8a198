/*
 * Details page of the command wizard: it creates its view model and sets it as the DataContext,
 * subscribes a handler to the base control's NextPageAdditionalAction event, then loads its
 * markup.
 */
using DesktopDictation.CommandEditor.Controls;
using DesktopDictation.CommandEditor.ViewModels;

namespace DesktopDictation.CommandEditor.Views
{
  public partial class ModifyCommandDetailsControl : BaseControl
  {
    private readonly ModifyCommandDetailsViewModel _modifyCommandDetailsViewModel;

    public ModifyCommandDetailsControl(string commandSelectionType)
    {
      _modifyCommandDetailsViewModel = new ModifyCommandDetailsViewModel();
      DataContext = _modifyCommandDetailsViewModel;
 
      NextPageAdditionalAction += CreateCommandControl_NextPageAdditionalAction;

      UiThreadUtil.assertIsMainUiThread();
      InitializeComponent();
    }

    private void CreateCommandControl_NextPageAdditionalAction(object sender, System.EventArgs e)
    {
    }
  }
}
