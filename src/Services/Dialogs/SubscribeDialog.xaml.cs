/*
 * Page that holds a subscribe dialog view model, which the constructor stores in a get-only
 * property.
 */
using global::Microsoft.UI.Xaml.Controls;
using global::StoryCADLib.ViewModels.Store;

namespace StoryCADLib.Services.Dialogs
{
	public sealed partial class SubscribeDialog : Page
	{
		public global::StoryCADLib.ViewModels.Store.SubscribeDialogViewModel Vm
		{
			get;
		}

		public SubscribeDialog(StoryCADLib.ViewModels.Store.SubscribeDialogViewModel vm)
		{
			// Assigned before InitializeComponent so the markup it loads can already reach Vm.
			Vm = vm;
			this.InitializeComponent();
		}
	}
}
