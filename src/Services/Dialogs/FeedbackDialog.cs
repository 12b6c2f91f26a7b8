/*
 * Page for sending feedback, whose labels and placeholder texts come from a FeedbackViewModel
 * resolved from the Ioc container. When the feedback type selection changes, ChangeUIText rewrites
 * those strings on the view model to match a bug report or a feature request.
 */
using StoryCADLib.ViewModels.Tools;
using CommunityToolkit.Mvvm.DependencyInjection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace StoryCADLib.Services.Dialogs
{
    /// <summary>
    /// Dialog which contains the controls to send in feedback or bug reports.
    /// </summary>
    /// <remarks>
    /// Creates a new instance of the FeedbackDialog class
    /// </remarks>
    public sealed partial class FeedbackDialog : Page
    {
        /// <summary>
        /// Field initializers run before the constructor body, so the view model is already
        /// resolved when InitializeComponent runs; GetRequiredService throws if FeedbackViewModel
        /// is not registered.
        /// </summary>
        FeedbackViewModel FeedbackVM = Ioc.Default.GetRequiredService<FeedbackViewModel>();

        /// <summary>
        /// Create a new instance of the FeedbackDialog class
        /// </summary>
        public FeedbackDialog()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Reads the chosen type from FeedbackVM.FeedbackType, not from sender or e, and sets the
        /// five strings for the selected mode.
        /// </summary>
        private void ChangeUIText(object sender, SelectionChangedEventArgs e)
        {

            // Only 0 selects the bug report text; any other value, such as 1, falls through to the
            // feature request text.
            if (FeedbackVM.FeedbackType == 0) // Bug Report
            {
                FeedbackVM.TitleTitle = "Issue Title";
                FeedbackVM.DescriptionTitle = "Issue Description";
                FeedbackVM.DescriptionPlaceholderText = "Describe your bug in detail such as :\n - How the bug occurs\n" +
                                                        " - What you were doing immediately before the bug happens";
                FeedbackVM.ExtraStepsTitle = "Steps to Recreate Issue";
                FeedbackVM.ExtraStepsPlaceholderText = "How to recreate the bug in detail, i.e\n1) Open StoryCAD\n" +
                                                       "2) Open a Story\n3) Click ...\n4) See ... occurs";
                // Returning here stops the feature request strings below from overwriting the bug
                // report strings.
                return;
            }
            FeedbackVM.TitleTitle = "Feature Title"; // Feature Request
            FeedbackVM.DescriptionTitle = "Feature Description";
            FeedbackVM.DescriptionPlaceholderText = "Describe your feature in detail such as what your feature should do.";
            FeedbackVM.ExtraStepsTitle = "How your feature should work";
            FeedbackVM.ExtraStepsPlaceholderText = "How exactly your feature should work in detail, i.e\nA new type of node that allows a user to store their research notes with in StoryCAD.\n" +
                                                   "This should be a simple node with a title and a rich text block that allows a user to\nwrite down their ideas to their hearts content.";
        }
    }
}
