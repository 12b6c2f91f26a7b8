using CommunityToolkit.Mvvm.DependencyInjection;
using Microsoft.UI.Xaml.Controls;
using StoryCADLib.Controls;
using StoryCADLib.ViewModels.Tools;

namespace StoryCADLib.Tests;

[Collection("Uno")]
public class ToolsTests
{
    [Fact]
    public Task Flaw_ChoosingACategoryListsItsSummaries() => UnoHost.Run(async () =>
    {
        Flaw flaw = await UnoHost.Show(new Flaw());
        List<ComboBox> boxes = flaw.Find<ComboBox>();
        boxes[0].SelectedItem = "Betrayal";
        Assert.Equal(["Sold out by a trusted friend", "Lied to by a mentor for years"], boxes[1].Items.Cast<string>());
        boxes[1].SelectedItem = "Lied to by a mentor for years";
        Assert.Equal("Lied to by a mentor for years", Ioc.Default.GetRequiredService<FlawViewModel>().WoundSummary);
    });
}
