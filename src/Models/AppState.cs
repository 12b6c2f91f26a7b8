using StoryCADLib.ViewModels;

namespace StoryCADLib.Models;

/// <summary>
/// The open document and the node that the shell's commands act on.
/// </summary>
public class AppState
{
    public StoryDocument CurrentDocument { get; set; }

    public StoryNodeItem CurrentNode { get; set; }
}
