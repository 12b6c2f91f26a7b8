using System.Text.Json;
using StoryCADLib.Models;

namespace StoryCADLib.DAL;

/// <summary>
/// Reads and writes the preferences as one JSON file, in the folder that the environment
/// variable STORYCADLIB_PREFERENCES names, else in the user's application data folder.
/// </summary>
public class PreferencesIo
{
    private static string FilePath => Path.Combine(
        Environment.GetEnvironmentVariable("STORYCADLIB_PREFERENCES") is { Length: > 0 } folder
            ? folder
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "StoryCADLib"),
        "Preferences.json");

    /// <summary>
    /// A missing or unreadable file gives the defaults.
    /// </summary>
    public async Task<PreferencesModel> ReadPreferences()
    {
        try
        {
            await using FileStream file = File.OpenRead(FilePath);
            return await JsonSerializer.DeserializeAsync<PreferencesModel>(file) ?? new();
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException or JsonException)
        {
            return new();
        }
    }

    public async Task WritePreferences(PreferencesModel model)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(FilePath)!);
        await using FileStream file = File.Create(FilePath);
        await JsonSerializer.SerializeAsync(file, model, new JsonSerializerOptions { WriteIndented = true });
    }
}
