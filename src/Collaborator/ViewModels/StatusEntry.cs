namespace StoryCADLib.Collaborator.ViewModels;

/// <summary>
/// A collapsible entry of the conversation listing the steps the collaborator took.
/// </summary>
public record StatusEntry(string StatusHeader, IReadOnlyList<string> Steps);
