/*
 * A page that shows the dramatic situations, with its view model fetched from the shared service
 * container rather than built by the page.
 */
#pragma warning disable 1591

using CommunityToolkit.Mvvm.DependencyInjection;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
namespace StoryCADLib.Services.Dialogs.Tools
{
    /// <summary>
    /// Dialog for viewing the Dramatic Situations
    /// </summary>
    public sealed partial class DramaticSituationsDialog : Page
    {
        /// <summary>
        /// Each read asks the container again, so the container must be configured before the
        /// page's bindings read this property; otherwise GetService returns null.
        /// </summary>
        public ViewModels.Tools.DramaticSituationsViewModel DramaticSituationsVm =>
            Ioc.Default.GetService<ViewModels.Tools.DramaticSituationsViewModel>();

        public DramaticSituationsDialog()
        {
            this.InitializeComponent();
        }
    }
}
