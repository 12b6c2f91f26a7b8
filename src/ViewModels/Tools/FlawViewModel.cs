using CommunityToolkit.Mvvm.ComponentModel;
using StoryCADLib.DAL;

namespace StoryCADLib.ViewModels.Tools;

/// <summary>
/// Wound categories and their summaries for the Flaw control.
/// </summary>
public partial class FlawViewModel : ObservableObject
{
    public List<string> WoundCategoryList { get; } = ToolsData.Instance.WoundCategories.Keys.ToList();

    [ObservableProperty] private string _woundCategory;
    [ObservableProperty] private List<string> _woundSummaryList = [];
    [ObservableProperty] private string _woundSummary;

    // Choosing a category lists its summaries.
    partial void OnWoundCategoryChanged(string value) => WoundSummaryList = ToolsData.Instance.WoundCategories[value];
}
