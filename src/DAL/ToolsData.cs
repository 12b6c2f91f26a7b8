/*
 * Loads the story tools' lists once, the first time Instance is read, from the JSON resource
 * embedded in the assembly. System.Text.Json fills the init-only properties by matching their
 * names against the JSON's keys.
 */
using System.Text.Json;

namespace StoryCADLib.DAL;

/// <summary>
/// The story tools' lists, read once from Assets/Tools.json, which is embedded in the library.
/// </summary>
public sealed class ToolsData
{
    public static ToolsData Instance { get; } = Load();

    public Dictionary<string, List<string>> WoundCategories { get; init; }
    public Dictionary<string, List<string>> TraitCategories { get; init; }
    public List<string> DramaticSituations { get; init; }
    public Dictionary<string, List<KeyQuestion>> KeyQuestions { get; init; }
    public Dictionary<string, string> MasterPlots { get; init; }
    public Dictionary<string, List<string>> StockScenes { get; init; }

    private static ToolsData Load()
    {
        using Stream json = typeof(ToolsData).Assembly.GetManifestResourceStream("StoryCADLib.Assets.Tools.json")!;
        return JsonSerializer.Deserialize<ToolsData>(json)!;
    }
}

/// <summary>
/// Each KeyQuestions entry maps one key to a list of these topic and question pairs.
/// </summary>
public record KeyQuestion(string Topic, string Question);
