/*
 * The master plots tool lists plot pattern names from ToolsData. Choosing a name shows that
 * pattern's notes.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using StoryCADLib.DAL;

namespace StoryCADLib.ViewModels.Tools;

public partial class MasterPlotsViewModel : ObservableObject
{
    public List<string> PlotPatternNames { get; } = ToolsData.Instance.MasterPlots.Keys.ToList();

    [ObservableProperty] private string _plotPatternName;
    [ObservableProperty] private string _plotPatternNotes;

    /// <summary>
    /// The chosen value is used as a key into the same data, so it is expected to come from
    /// PlotPatternNames.
    /// </summary>
    partial void OnPlotPatternNameChanged(string value) => PlotPatternNotes = ToolsData.Instance.MasterPlots[value];
}
