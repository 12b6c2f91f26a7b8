namespace StoryCADLib.Services;

/// <summary>
/// Sends a bug report or feature request to the feedback server.
/// </summary>
public interface IFeedbackService
{
    Task SendFeedback(string type, string title, string body, string extraSteps);
}
