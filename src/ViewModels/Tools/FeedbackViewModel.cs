using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.DependencyInjection;
using Microsoft.UI.Xaml;
using StoryCADLib.Services;

namespace StoryCADLib.ViewModels.Tools;

/// <summary>
/// The feedback dialog's texts and fields. FeedbackDialog.ChangeUIText sets the texts of the
/// chosen type, Bug Report (0) at start.
/// </summary>
public partial class FeedbackViewModel : ObservableObject
{
    [ObservableProperty] private int _feedbackType;
    [ObservableProperty] private string _titleTitle;
    [ObservableProperty] private string _title;
    [ObservableProperty] private string _descriptionTitle;
    [ObservableProperty] private string _body;
    [ObservableProperty] private string _descriptionPlaceholderText;
    [ObservableProperty] private string _extraStepsTitle;
    [ObservableProperty] private string _extraStepsText;
    [ObservableProperty] private string _extraStepsPlaceholderText;
    [ObservableProperty] private string _titleError;
    [ObservableProperty] private Visibility _titleErrorVisibility = Visibility.Collapsed;
    [ObservableProperty] private string _bodyError;
    [ObservableProperty] private Visibility _bodyErrorVisibility = Visibility.Collapsed;

    /// <summary>
    /// The host's Send button. An empty title or body shows its error and sends nothing (false);
    /// a complete report goes to the feedback service (true).
    /// </summary>
    public async Task<bool> SendFeedback()
    {
        TitleError = string.IsNullOrWhiteSpace(Title) ? "Please give your feedback a title." : string.Empty;
        BodyError = string.IsNullOrWhiteSpace(Body) ? "Please describe your feedback." : string.Empty;
        TitleErrorVisibility = TitleError.Length > 0 ? Visibility.Visible : Visibility.Collapsed;
        BodyErrorVisibility = BodyError.Length > 0 ? Visibility.Visible : Visibility.Collapsed;
        if (TitleError.Length + BodyError.Length > 0) { return false; }

        await Ioc.Default.GetRequiredService<IFeedbackService>().SendFeedback(
            FeedbackType == 0 ? "Bug Report" : "Feature Request", Title, Body, ExtraStepsText);
        return true;
    }
}
