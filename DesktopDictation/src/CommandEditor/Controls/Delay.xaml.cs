/*
 * Editor control for a delay step: it wraps the step in a view model before loading its markup,
 * then sets that view model as the DataContext.
 */
using System.Windows;
using DesktopDictation.CommandEditor.Controls.ViewModels;
using DesktopDictation.CommandEditor.Models;

namespace DesktopDictation.CommandEditor.Controls
{
	/// <summary>
	/// Interaction logic for Delay.xaml
	/// </summary>
	public partial class Delay : FDCommandControl
	{
    private Delay_ViewModel vm;
		public Delay(CommandStep step) : base(step)
		{
      vm = new Delay_ViewModel(step);
			InitializeComponent();
      DataContext = vm;
		}
		
	}
}
