using System.Collections.ObjectModel;
using StoryCADLib.Models;

namespace StoryCADLib.ViewModels;

/// <summary>
/// A node of the explorer or narrator tree, standing for one story element.
/// </summary>
public class StoryNodeItem
{
    /// <summary>
    /// The new node becomes the last child of parent; a root node has no parent.
    /// </summary>
    public StoryNodeItem(StoryElement element, StoryNodeItem parent)
    {
        Element = element;
        Parent = parent;
        parent?.Children.Add(this);
    }

    public StoryElement Element { get; }

    public string Name => Element.Name;

    public StoryNodeItem Parent { get; }

    public ObservableCollection<StoryNodeItem> Children { get; } = [];
}
