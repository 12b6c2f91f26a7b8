namespace StoryCADLib.ViewModels.SubViewModels;

/// <summary>
/// The outline's commands; the narrative tool resolves it but uses none yet.
/// </summary>
public class OutlineViewModel
{
}
