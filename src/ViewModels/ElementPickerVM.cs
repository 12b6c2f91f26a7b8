using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.DependencyInjection;
using Microsoft.UI.Xaml.Controls;
using StoryCADLib.Models;

namespace StoryCADLib.ViewModels;

/// <summary>
/// Picks an element of the current story, or creates one, by type.
/// </summary>
public partial class ElementPickerVM : ObservableObject
{
    /// <summary>
    /// Set by the host before the picker is made, to offer one type only; null offers all.
    /// </summary>
    public StoryItemType? ForcedType { get; set; }

    /// <summary>
    /// The type box's ComboBoxItem, or the forced type.
    /// </summary>
    [ObservableProperty] private object _selectedType;

    [ObservableProperty] private StoryElement _selectedElement;

    [ObservableProperty] private string _newNodeName;

    public StoryModel StoryModel => Ioc.Default.GetRequiredService<AppState>().CurrentDocument.Model;

    /// <summary>
    /// The flyout's Create: adds an element of the chosen type named NewNodeName under the
    /// explorer's root, and selects it.
    /// </summary>
    public void CreateNode()
    {
        StoryItemType type = ForcedType ?? Enum.Parse<StoryItemType>((string)((ComboBoxItem)SelectedType).Content, true);
        StoryElement element = new(NewNodeName, type);
        StoryModel.AddElement(element, StoryModel.ExplorerView[0]);
        SelectedElement = element;
    }
}
