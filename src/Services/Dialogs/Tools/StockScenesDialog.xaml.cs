/*
 * Sets up the stock scenes dialog, binding it to a container-supplied view model and preselecting
 * the first category.
 */
using Microsoft.UI.Xaml.Controls;

using StoryCADLib.ViewModels.Tools;


namespace StoryCADLib.Services.Dialogs.Tools;

public sealed partial class StockScenesDialog
{
    public StockScenesDialog()
    {
        this.InitializeComponent();
        this.DataContext = StockScenesVm;
        // Needs at least one category, or indexing throws.
        StockScenesVm.CategoryName = StockScenesVm.StockSceneCategories[0];
    }
    /// <summary>
    /// Resolved from the container on every read, not cached.
    /// </summary>
    public StockScenesViewModel StockScenesVm => CommunityToolkit.Mvvm.DependencyInjection.Ioc.Default.GetService<StockScenesViewModel>();

}
