using System.Collections.ObjectModel;
using StoryCADLib.ViewModels;

namespace StoryCADLib.Models;

/// <summary>
/// A story's elements and its two trees: the explorer view holds every element, the narrator
/// view the scenes in the order they are told. Item [0] of each view is its root node.
/// </summary>
public class StoryModel
{
    public StoryModel(string title)
    {
        ExplorerView.Add(AddElement(new StoryElement(title, StoryItemType.StoryOverview), null));
        NarratorView.Add(new StoryNodeItem(new StoryElement("Narrative View", StoryItemType.Section), null));
    }

    public ObservableCollection<StoryElement> StoryElements { get; } = [];

    public ObservableCollection<StoryNodeItem> ExplorerView { get; } = [];

    public ObservableCollection<StoryNodeItem> NarratorView { get; } = [];

    /// <summary>
    /// Adds the element to the story and returns its new node, the last child of parent.
    /// </summary>
    public StoryNodeItem AddElement(StoryElement element, StoryNodeItem parent)
    {
        StoryElements.Add(element);
        return new StoryNodeItem(element, parent);
    }
}
