namespace StoryCADLib.Models;

/// <summary>
/// The kinds of story element. The element picker parses its type names from these, ignoring case.
/// </summary>
public enum StoryItemType
{
    StoryOverview,
    Problem,
    Character,
    Setting,
    Scene,
    Section
}
