using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Input;
using StoryCADLib.Models;

namespace StoryCADLib.ViewModels;

public partial class ShellViewModel
{
    private readonly AppState _appState = Ioc.Default.GetRequiredService<AppState>();

    [RelayCommand]
    private void MoveUp() => MoveCurrentNode(-1);

    [RelayCommand]
    private void MoveDown() => MoveCurrentNode(1);

    // Moves the current node one place among its siblings; the first can't go up, the last can't
    // go down, and a root node has no siblings.
    private void MoveCurrentNode(int by)
    {
        StoryNodeItem node = _appState.CurrentNode;
        if (node?.Parent is null) { return; }
        var siblings = node.Parent.Children;
        int from = siblings.IndexOf(node);
        int to = from + by;
        if (to >= 0 && to < siblings.Count)
        {
            // Removed and inserted rather than moved: the tree view does not follow a Move.
            siblings.RemoveAt(from);
            siblings.Insert(to, node);
        }
    }
}
