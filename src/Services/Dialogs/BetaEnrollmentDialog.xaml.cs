/*
 * Hosts a XAML page whose content is built from its markup and which exposes the view model it is
 * given through Vm.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using StoryCADLib.ViewModels.Store;

namespace StoryCADLib.Services.Dialogs;

public sealed partial class BetaEnrollmentDialog : Page
{
    public BetaEnrollmentDialogViewModel Vm { get; }

    public BetaEnrollmentDialog(BetaEnrollmentDialogViewModel vm)
    {
        // Vm is set before the markup is built, so it is already available then.
        this.Vm = vm;
        this.InitializeComponent();
    }
}
