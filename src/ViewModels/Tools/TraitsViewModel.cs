using CommunityToolkit.Mvvm.ComponentModel;
using StoryCADLib.DAL;

namespace StoryCADLib.ViewModels.Tools;

/// <summary>
/// Trait categories and their examples for the Traits control.
/// </summary>
public partial class TraitsViewModel : ObservableObject
{
    public List<string> CategoryList { get; } = ToolsData.Instance.TraitCategories.Keys.ToList();

    [ObservableProperty] private string _category;
    [ObservableProperty] private List<string> _exampleList = [];
    [ObservableProperty] private string _example;

    /// <summary>
    /// Bound to the category box's SelectionChanged: lists the chosen category's examples.
    /// </summary>
    public void ViewChanged() => ExampleList = ToolsData.Instance.TraitCategories[Category];
}
