/*
 * Page code-behind that takes its view model from the default Ioc container, sets it as the
 * DataContext, and passes Next and Previous clicks on to it.
 */
namespace StoryCADLib.Services.Dialogs.Tools
{
    public sealed partial class KeyQuestionsDialog : global::Microsoft.UI.Xaml.Controls.Page
    {
        public KeyQuestionsDialog()
        {
            this.InitializeComponent();
            DataContext = KeyQuestionsVm;
        }

        public global::StoryCADLib.ViewModels.Tools.KeyQuestionsViewModel KeyQuestionsVm
        {
            get
            {
                // Resolved again on every access and not cached, so the bindings and click
                // handlers use one object only if the container returns the same instance.
                return CommunityToolkit.Mvvm.DependencyInjection.Ioc.Default.GetService<global::StoryCADLib.ViewModels.Tools.KeyQuestionsViewModel>();
            }
        }

        public void Next_Click(object o, global::Microsoft.UI.Xaml.RoutedEventArgs routedEventArgs)
        {
            KeyQuestionsVm.NextQuestion();
        }

        public void Previous_Click(object o, global::Microsoft.UI.Xaml.RoutedEventArgs routedEventArgs)
        {
            KeyQuestionsVm.PreviousQuestion();
        }
    }
}
