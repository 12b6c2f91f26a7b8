using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;
using Microsoft.UI.Xaml.Shapes;
using Windows.Foundation;
using Windows.Foundation.Collections;
using StoryCADLib.ViewModels.Store;

namespace StoryCADLib.Services.Dialogs;
/// <summary>
/// Dialog to buy a credit pack. A pack picker,
/// a busy indicator while the store is contacted, and a status line bound to
/// <see cref="BuyCreditsDialogViewModel"/>.
/// </summary>
public sealed partial class BuyCreditsDialog : Page
{
    /// <summary>
    /// Read-only, so the bindings stay on the view model passed in.
    /// </summary>
    public BuyCreditsDialogViewModel Vm { get; }

    public BuyCreditsDialog(BuyCreditsDialogViewModel vm)
    {
        // Vm must be set before InitializeComponent, since the x:Bind bindings in the XAML read it
        // when they are first evaluated.
        Vm = vm;

        this.InitializeComponent();
    }
}
