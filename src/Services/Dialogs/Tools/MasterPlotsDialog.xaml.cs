/*
 * Page for the master plots tool whose XAML bindings use a view model taken from the shared
 * service container.
 */
using Microsoft.UI.Xaml.Controls;
using StoryCADLib.ViewModels.Tools;
using CommunityToolkit.Mvvm.DependencyInjection;

namespace StoryCADLib.Services.Dialogs.Tools;

public sealed partial class MasterPlotsDialog : Page
{
    public MasterPlotsDialog()
    {
        this.InitializeComponent();
        this.DataContext = MasterPlotsVm;
    }

    /// <summary>
    /// Queries the container on every read, so repeated reads share one instance only if its
    /// registration does.
    /// </summary>
    public MasterPlotsViewModel MasterPlotsVm => Ioc.Default.GetService<MasterPlotsViewModel>();
}
