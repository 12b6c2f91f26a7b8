/*
 * Fixed web addresses for the tutorial and manual pages that the help page opens.
 */
namespace StoryCADLib.ViewModels;

public class HelpPageViewModel
{
    public Uri TutorialUri { get; } = new("https://writersguide.example/tutorial/");

    public Uri ManualUri { get; } = new("https://writersguide.example/manual/");
}
