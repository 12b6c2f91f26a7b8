/*
 * Shows each tool dialog in turn and drives its combo boxes and lists as a user does. Each test
 * checks that choosing a category refills the dependent list, and that the final choice lands in
 * the tool's view model. The key questions test also checks that Previous and Next cycle through
 * the chosen type's questions.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using Microsoft.UI.Xaml.Controls;
using StoryCADLib.Controls;
using StoryCADLib.Services.Dialogs.Tools;
using StoryCADLib.ViewModels.Tools;

namespace StoryCADLib.Tests;

[Collection("Uno")]
public class ToolsTests
{
    [Fact]
    public Task Flaw_ChoosingACategoryListsItsSummaries() => UnoHost.Run(async () =>
    {
        Flaw flaw = await UnoHost.Show(new Flaw());
        // Find returns boxes in tree order, so the first is the category and the second its
        // summaries.
        List<ComboBox> boxes = flaw.Find<ComboBox>();
        boxes[0].SelectedItem = "Betrayal";
        // Choosing a category replaces the second box's items with that category's summaries.
        Assert.Equal(["Sold out by a trusted friend", "Lied to by a mentor for years"], boxes[1].Items.Cast<string>());
        boxes[1].SelectedItem = "Lied to by a mentor for years";
        Assert.Equal("Lied to by a mentor for years", Ioc.Default.GetRequiredService<FlawViewModel>().WoundSummary);
    });

    [Fact]
    public Task Traits_ChoosingACategoryListsItsExamples() => UnoHost.Run(async () =>
    {
        Traits traits = await UnoHost.Show(new Traits());
        List<ComboBox> boxes = traits.Find<ComboBox>();
        boxes[0].SelectedItem = "Skills";
        Assert.Equal(["Picks locks", "Speaks four languages"], boxes[1].Items.Cast<string>());
        boxes[1].SelectedItem = "Picks locks";
        Assert.Equal("Picks locks", Ioc.Default.GetRequiredService<TraitsViewModel>().Example);
    });

    [Fact]
    public Task DramaticSituations_TheChoiceLandsInSituationName() => UnoHost.Run(async () =>
    {
        ComboBox box = (await UnoHost.Show(new DramaticSituationsDialog())).Find<ComboBox>()[0];
        // Five situations are listed as soon as the dialog loads, with no other choice needed
        // first.
        Assert.Equal(5, box.Items.Count);
        box.SelectedItem = "Pursuit";
        Assert.Equal("Pursuit", Ioc.Default.GetRequiredService<DramaticSituationsViewModel>().SituationName);
    });

    [Fact]
    public Task KeyQuestions_StepThroughATypesQuestionsWrappingAtEitherEnd() => UnoHost.Run(async () =>
    {
        KeyQuestionsDialog dialog = await UnoHost.Show(new KeyQuestionsDialog());
        dialog.Find<ComboBox>()[0].SelectedItem = "Character";
        Assert.Contains("Motive", dialog.Texts());
        Assert.Contains("What drives this character when no one is watching?", dialog.Texts());
        // Previous from the first question wraps round to the last, which is Flaw for this type.
        dialog.Click("KeyQuestionsPreviousButton");
        Assert.Contains("Flaw", dialog.Texts());
        dialog.Click("KeyQuestionsNextButton");
        Assert.Contains("Motive", dialog.Texts());
        // Two Next clicks from Motive come back to it, because the questions cycle as they did
        // above.
        dialog.Click("KeyQuestionsNextButton");
        dialog.Click("KeyQuestionsNextButton");
        Assert.Contains("Motive", dialog.Texts());
    });

    [Fact]
    public Task MasterPlots_ChoosingAPlotShowsItsNotes() => UnoHost.Run(async () =>
    {
        MasterPlotsDialog dialog = await UnoHost.Show(new MasterPlotsDialog());
        dialog.Find<ComboBox>()[0].SelectedItem = "Revenge";
        // Only the start of the notes is matched, so the rest of the text can change without
        // breaking the test.
        Assert.Contains(dialog.Texts(), text => text.StartsWith("A wrong is done"));
    });

    [Fact]
    public Task StockScenes_OpensOnTheFirstCategoryAndRefillsOnAnother() => UnoHost.Run(async () =>
    {
        StockScenesDialog dialog = await UnoHost.Show(new StockScenesDialog());
        ListView scenes = dialog.Find<ListView>()[0];
        // The dialog opens with its first category selected and three scenes listed.
        Assert.Equal("Chase scenes", dialog.Find<ComboBox>()[0].SelectedItem);
        Assert.Equal(3, scenes.Items.Count);
        dialog.Find<ComboBox>()[0].SelectedItem = "Romance";
        Assert.Equal(["Meeting in the rain", "Letter found years later"], scenes.Items.Cast<string>());
        scenes.SelectedItem = "Letter found years later";
        // This dialog's view model is read through its own StockScenesVm property rather than from
        // the container.
        Assert.Equal("Letter found years later", dialog.StockScenesVm.SceneName);
    });
}
