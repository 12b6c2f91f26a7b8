// Stand-in for the feedback server, which can't be had here: it keeps each report it is given as
// a JSON file in the folder that STORYCADLIB_FEEDBACK names (else "StoryCADLib feedback" in the
// temporary folder).
using System.Text.Json;
using StoryCADLib.Services;

namespace StoryCADLib.Stubs;

public class FeedbackServerStub : IFeedbackService
{
    public string Folder { get; } = Environment.GetEnvironmentVariable("STORYCADLIB_FEEDBACK") is { Length: > 0 } folder
        ? folder
        : Path.Combine(Path.GetTempPath(), "StoryCADLib feedback");

    public async Task SendFeedback(string type, string title, string body, string extraSteps)
    {
        Directory.CreateDirectory(Folder);
        string report = JsonSerializer.Serialize(new { type, title, body, extraSteps }, new JsonSerializerOptions { WriteIndented = true });
        await File.WriteAllTextAsync(Path.Combine(Folder, $"{DateTime.Now:yyyy-MM-dd HHmmss} {Guid.NewGuid():N}.json"), report);
    }
}
