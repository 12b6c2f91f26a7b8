/*
 * Edits the narrator view, the tree of scenes in the order they are told. Copy adds one explorer
 * scene under the narrator root. CopyAllUnused adds every explorer scene that is not there yet.
 * CreateSection adds a new section element, and Delete removes a narrator node. The host sets
 * SelectedNode and IsNarratorSelected before each command. Each command reads the current document
 * through AppState when it runs.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Input;
using StoryCADLib.Models;

namespace StoryCADLib.ViewModels.Tools;

/// <summary>
/// Builds the narrator view from the explorer view's scenes. A selection that an action can't
/// take leaves both trees as they are and says why in Message.
/// </summary>
public partial class NarrativeToolVM : ObservableObject
{
    private readonly AppState _appState = Ioc.Default.GetRequiredService<AppState>();

    public StoryNodeItem SelectedNode { get; set; }

    public bool IsNarratorSelected { get; set; }

    [ObservableProperty] private string _message;

    [ObservableProperty] private string _newSectionName;

    public NarrativeToolVM() => CreateFlyout = new RelayCommand(CreateSection);

    /// <summary>
    /// The Add Section flyout's Create section button.
    /// </summary>
    public RelayCommand CreateFlyout { get; }

    private StoryModel Model => _appState.CurrentDocument.Model;

    private StoryNodeItem NarratorRoot => Model.NarratorView[0];

    [RelayCommand]
    private void Copy()
    {
        if (IsNarratorSelected || SelectedNode is null)
            Message = "Select a scene in the Story Explorer view first.";
        else if (SelectedNode.Element.ElementType != StoryItemType.Scene)
            Message = $"{SelectedNode.Name} is not a scene.";
        else if (InNarratorView(SelectedNode.Element))
            Message = $"{SelectedNode.Name} is already in the narrator view.";
        else
        {
            // The node shares the explorer's element instead of copying it, and becomes the
            // narrator root's last child. StoryElements is not touched.
            _ = new StoryNodeItem(SelectedNode.Element, NarratorRoot);
            Message = $"Copied {SelectedNode.Name}.";
        }
    }

    [RelayCommand]
    private void CopyAllUnused()
    {
        // The whole explorer tree is walked, so nested scenes count. ToList fixes the set before
        // any adds, so the count is exact. For example, with scenes A, B and C where B is already
        // narrated, A and C are added and the message reports 2.
        List<StoryElement> unused = Descendants(Model.ExplorerView[0]).Select(node => node.Element)
            .Where(element => element.ElementType == StoryItemType.Scene && !InNarratorView(element)).ToList();
        foreach (StoryElement scene in unused)
        {
            _ = new StoryNodeItem(scene, NarratorRoot);
        }
        Message = $"Added {unused.Count} unused scene(s).";
    }

    private void CreateSection()
    {
        // A section is a new element, so AddElement also records it in StoryElements.
        Model.AddElement(new StoryElement(NewSectionName, StoryItemType.Section), NarratorRoot);
        Message = $"Created section {NewSectionName}.";
    }

    [RelayCommand]
    private void Delete()
    {
        // The narrator root has no parent, so it can't be deleted, and explorer nodes are never
        // removed here.
        if (!IsNarratorSelected || SelectedNode?.Parent is null)
        {
            Message = "Select a node in the narrator view to delete.";
            return;
        }
        // Only the node goes; its element stays in the story.
        SelectedNode.Parent.Children.Remove(SelectedNode);
        // Name still reads from the detached node. Clearing SelectedNode makes a repeated Delete
        // report instead of claiming a second removal. The node's children leave the tree along
        // with it.
        Message = $"Removed {SelectedNode.Name} from the narrator view.";
        SelectedNode = null;
    }

    /// <summary>
    /// Elements are matched by reference, so a scene counts anywhere under the narrator root,
    /// including inside a section.
    /// </summary>
    private bool InNarratorView(StoryElement element) => Descendants(NarratorRoot).Any(node => node.Element == element);

    /// <summary>
    /// Depth-first, with each child listed before its descendants. The root itself is excluded.
    /// </summary>
    private static IEnumerable<StoryNodeItem> Descendants(StoryNodeItem root) =>
        root.Children.SelectMany(child => Descendants(child).Prepend(child));
}
