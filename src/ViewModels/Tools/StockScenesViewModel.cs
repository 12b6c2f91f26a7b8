/*
 * The stock scenes tool takes its category names from ToolsData. Choosing a category fills
 * StockSceneList with that category's scenes, from which SceneName is picked.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using StoryCADLib.DAL;

namespace StoryCADLib.ViewModels.Tools;

public partial class StockScenesViewModel : ObservableObject
{
    [ObservableProperty] private List<string> _stockSceneCategories = ToolsData.Instance.StockScenes.Keys.ToList();
    [ObservableProperty] private string _categoryName;
    [ObservableProperty] private List<string> _stockSceneList = [];
    [ObservableProperty] private string _sceneName;

    /// <summary>
    /// Assigning a new list raises StockSceneList's change notice, and that is how a bound list
    /// shows the new category.
    /// </summary>
    partial void OnCategoryNameChanged(string value) => StockSceneList = ToolsData.Instance.StockScenes[value];
}
