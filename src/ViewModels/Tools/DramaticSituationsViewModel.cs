/*
 * The dramatic situations list, taken from ToolsData when the view model is created, and the name
 * of the chosen situation.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using StoryCADLib.DAL;

namespace StoryCADLib.ViewModels.Tools;

public partial class DramaticSituationsViewModel : ObservableObject
{
    [ObservableProperty] private List<string> _situationsSource = ToolsData.Instance.DramaticSituations;
    [ObservableProperty] private string _situationName;
}
