/*
 * Drives the feedback dialog through the view model it shares with the container. Switching the
 * type combo box relabels the title header and the extra-steps title. A report with an empty title
 * is refused: only the title error shows and no file is written. Once a title is set, the report
 * is written as one JSON file in the feedback folder, and the test checks the file's type and
 * title.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using StoryCADLib.Services.Dialogs;
using StoryCADLib.ViewModels.Tools;

namespace StoryCADLib.Tests;

[Collection("Uno")]
public class FeedbackTests
{
    [Fact]
    public Task Feedback_TextsFollowTheTypeAndOnlyACompleteReportIsSent() => UnoHost.Run(async () =>
    {
        FeedbackViewModel feedback = Ioc.Default.GetRequiredService<FeedbackViewModel>();
        FeedbackDialog page = await UnoHost.Show(new FeedbackDialog());
        TextBox title = page.ById<TextBox>("IssueTitleTextBox");
        Assert.Equal("Issue Title", title.Header);
        page.Find<ComboBox>()[0].SelectedIndex = 1;
        Assert.Equal(("Feature Title", "How your feature should work"), (title.Header, feedback.ExtraStepsTitle));
        page.Find<ComboBox>()[0].SelectedIndex = 0;
        Assert.Equal("Issue Title", title.Header);

        string reports = Path.Combine(UnoHost.Folder, "feedback");
        // The text boxes write back when they lose the focus, as they do when the host's Send is clicked.
        feedback.Title = string.Empty;
        feedback.Body = "It closes when I save.";
        Assert.False(await feedback.SendFeedback());
        TextBlock titleError = page.Find<TextBlock>().Single(text => text.Text == feedback.TitleError);
        Assert.Equal((Visibility.Visible, Visibility.Collapsed), (titleError.Visibility, feedback.BodyErrorVisibility));
        // The refused send wrote nothing, so the folder is still absent, as long as no earlier
        // send in this run created it.
        Assert.False(Directory.Exists(reports));

        feedback.Title = "Crash on save";
        Assert.True(await feedback.SendFeedback());
        Assert.Equal(Visibility.Collapsed, feedback.TitleErrorVisibility);
        // Single holds because the one accepted send is the only report in the folder.
        string report = File.ReadAllText(Directory.GetFiles(reports).Single());
        Assert.Contains("\"title\": \"Crash on save\"", report);
        Assert.Contains("\"type\": \"Bug Report\"", report);
    });
}
