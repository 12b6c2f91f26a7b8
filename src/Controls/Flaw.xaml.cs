/*
 * WinUI user control whose code-behind builds its XAML content and exposes a flaw view model for
 * binding.
 */
namespace StoryCADLib.Controls
{
    public sealed partial class Flaw : global::Microsoft.UI.Xaml.Controls.UserControl
    {
        public Flaw()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Fetched from the default service container on every read; the `!` assumes it is
        /// registered.
        /// </summary>
        public global::StoryCADLib.ViewModels.Tools.FlawViewModel FlawVm => global::CommunityToolkit.Mvvm.DependencyInjection.Ioc.Default.GetService<StoryCADLib.ViewModels.Tools.FlawViewModel>()!;
    }
}
