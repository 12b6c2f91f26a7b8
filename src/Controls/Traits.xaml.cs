/*
 * Code-behind for a XAML user control that loads its markup and exposes a traits view model from
 * the shared service container.
 */
namespace StoryCADLib.Controls
{
    public sealed partial class Traits : global::Microsoft.UI.Xaml.Controls.UserControl
    {
        public Traits()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The getter asks the container on every read and does not cache the result; GetService
        /// returns null if the type was never registered.
        /// </summary>
        public StoryCADLib.ViewModels.Tools.TraitsViewModel TraitVm =>global::CommunityToolkit.Mvvm.DependencyInjection.Ioc.Default.GetService<StoryCADLib.ViewModels.Tools.TraitsViewModel>();
    }
}
