using StoryCADLib.Models;

namespace StoryCADLib.Services;

/// <summary>
/// Holds the preferences that the host reads at start (PreferencesIo.ReadPreferences).
/// </summary>
public class PreferenceService
{
    public PreferencesModel Model { get; set; } = new();
}
