using CommunityToolkit.Mvvm.DependencyInjection;
using StoryCADLib.Services.Logging;
using Windows.System;

namespace StoryCADLib.ViewModels.Store;

/// <summary>
/// Opens the store dialogs' links, on the site that the help page links to, with the system
/// launcher.
/// </summary>
internal static class StoreLinks
{
    public const string GettingStarted = "collaborator/getting-started/";

    public static async Task Open(string page)
    {
        try
        {
            await Launcher.LaunchUriAsync(new Uri("https://writersguide.example/" + page));
        }
        catch (Exception e)
        {
            // A machine without a launcher (no xdg-open) says so here instead of ending the app.
            Ioc.Default.GetRequiredService<ILogService>().Log(LogLevel.Warn, $"Could not open {page}: {e.Message}");
        }
    }
}
