using System.Reflection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using StoryCADLib.Collaborator.ViewModels;
using StoryCADLib.Collaborator.Views;
using StoryCADLib.Models;

namespace StoryCADLib.Tests;

[Collection("Uno")]
public class WorkflowTests
{
    private static async Task<WorkflowPage> ShowWorkflow(StoryElement element)
    {
        WorkflowPage page = new();
        page.ViewModel.Element = element;
        return await UnoHost.Show(page);
    }

    // Types the message and presses Enter, through the box's own submit (its automation peer's
    // Invoke is not implemented in Uno).
    private static void Send(WorkflowPage page, string message)
    {
        AutoSuggestBox input = page.Find<AutoSuggestBox>().Single();
        input.Text = message;
        typeof(AutoSuggestBox).GetMethod("SubmitSearch", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(input, [null]);
    }

    [Fact]
    public Task Workflow_SendsAMessageAndAcceptsOrSkipsEachProposal() => UnoHost.Run(async () =>
    {
        StoryElement mara = new("Mara", StoryItemType.Character);
        WorkflowPage page = await ShowWorkflow(mara);
        Assert.False(page.ById<Button>("SaveInterviewButton").IsEnabled);
        Send(page, "Description: A keeper who never sleeps; Notes: Lost her brother at sea");
        await Task.Delay(100);
        Assert.Equal([typeof(ChatMessage), typeof(ChatMessage), typeof(StatusEntry)], page.ViewModel.ConversationList.Select(item => item.GetType()));
        Assert.Contains("I propose 2 update(s) to Mara. Review them on the right.", page.Texts());
        List<Grid> rows = page.Find<Grid>().Where(row => AutomationProperties.GetName(row) is "Description" or "Notes").ToList();
        Assert.Equal(2, rows.Count);
        new ButtonAutomationPeer(rows[0].Find<Button>()[0]).Invoke();
        new ButtonAutomationPeer(rows[1].Find<Button>()[1]).Invoke();
        Assert.Equal(("A keeper who never sleeps", string.Empty), (mara.Description, mara.Notes));
        Assert.Empty(page.ViewModel.PendingUpdateItems);

        page.Click("SaveInterviewButton");
        Assert.False(page.ById<Button>("SaveInterviewButton").IsEnabled);
        Assert.StartsWith("You: Description: A keeper", mara.Notes);
        Assert.Contains("Collaborator: I propose 2 update(s)", mara.Notes);

        // A second save keeps only the new exchange: each message once.
        Send(page, "Notes: She keeps a logbook of every ship that passes");
        await Task.Delay(100);
        page.Click("SaveInterviewButton");
        string[] lines = mara.Notes.Split(Environment.NewLine);
        Assert.Equal(4, lines.Length);
        Assert.Equal(("You: Notes: She keeps a logbook of every ship that passes", "Collaborator: I propose 1 update(s) to Mara. Review them on the right."), (lines[2], lines[3]));
    });

    [Fact]
    public Task Workflow_ReviewStepsThroughTheProposalsOneAtATime() => UnoHost.Run(async () =>
    {
        WorkflowPage page = await ShowWorkflow(new StoryElement("Storm warning", StoryItemType.Scene));
        Send(page, "Description: Rain; Notes: The bell rings three times before dawn");
        await Task.Delay(100);
        WorkflowViewModel review = page.ViewModel;
        Assert.Equal(("Description", "(empty)", "Rain", "1 of 2", Visibility.Visible), (review.CurrentReviewDisplayName,
            review.CurrentReviewExisting, review.CurrentReviewValue, review.ReviewProgress, review.CurrentReviewCraftVisibility));
        page.Click("WorkflowSkipButton");
        Assert.Equal(("Notes", "2 of 2", Visibility.Collapsed), (review.CurrentReviewDisplayName, review.ReviewProgress, review.CurrentReviewCraftVisibility));
        page.Click("WorkflowAcceptButton");
        Assert.Equal((false, Visibility.Collapsed), (review.IsInReviewMode, review.ReviewModeVisibility));
    });

    [Fact]
    public Task Workflow_AcceptRemainingLeavesTheWritersTextAndAcceptAllDoesNot() => UnoHost.Run(async () =>
    {
        StoryElement tobias = new("Tobias", StoryItemType.Character) { Notes = "My own notes" };
        WorkflowPage page = await ShowWorkflow(tobias);
        Send(page, "Description: A fisherman; Notes: Proposed notes");
        await Task.Delay(100);
        page.Click("WorkflowAcceptRemainingButton");
        Assert.Equal(("A fisherman", "My own notes"), (tobias.Description, tobias.Notes));
        Assert.Equal("Notes", page.ViewModel.PendingUpdateItems.Single().Key);

        Send(page, "Description: An old fisherman");
        await Task.Delay(100);
        page.Click("WorkflowAcceptRemainingButton");
        Assert.Equal(("An old fisherman", "My own notes"), (tobias.Description, tobias.Notes));
        page.Click("WorkflowAcceptAllButton");
        Assert.Equal("Proposed notes", tobias.Notes);
    });
}
