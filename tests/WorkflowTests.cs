/*
 * Drives the collaborator workflow page and the example app's dialogs. ShowWorkflow binds a story
 * element before the page loads, and Send types a message and submits it through the box's private
 * method. The view model then answers with proposals, one per field named in the message, which
 * are accepted or skipped. OpenInExample calls the app's private Open by reflection and polls the
 * open popups for its dialog; PressOk presses that dialog's primary button and then awaits the
 * Open task, so it must follow OpenInExample. The tests cover saving interviews into Notes,
 * stepping through a review, the pickers, and accepting remaining versus accepting all.
 */
using System.Reflection;
using CommunityToolkit.Mvvm.DependencyInjection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using StoryCADLib.Collaborator.ViewModels;
using StoryCADLib.Collaborator.Views;
using StoryCADLib.Example;
using StoryCADLib.Models;
using StoryCADLib.ViewModels;

namespace StoryCADLib.Tests;

[Collection("Uno")]
public class WorkflowTests
{
    private static async Task<WorkflowPage> ShowWorkflow(StoryElement element)
    {
        WorkflowPage page = new();
        // The element is set before the page is shown, so it is already in place when the page
        // loads.
        page.ViewModel.Element = element;
        return await UnoHost.Show(page);
    }

    // Types the message and presses Enter, through the box's own submit (its automation peer's
    // Invoke is not implemented in Uno).
    private static void Send(WorkflowPage page, string message)
    {
        AutoSuggestBox input = page.Find<AutoSuggestBox>().Single();
        input.Text = message;
        // The private method is called with one null argument. The ! makes a missing method throw
        // at once.
        typeof(AutoSuggestBox).GetMethod("SubmitSearch", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(input, [null]);
    }

    // Opens the page through the example's own Open and waits for its dialog.
    private static async Task<(Task Open, DependencyObject Dialog)> OpenInExample(string name)
    {
        Task open = (Task)typeof(App).GetMethod("Open", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(Application.Current, [name])!;
        DependencyObject dialog = null;
        // Waits up to 100 times 40 ms, about four seconds. The dialog is the first popup child
        // that holds a button named PrimaryButton, and it stays null if none appears.
        for (int wait = 0; wait < 100 && dialog is null; wait++)
        {
            await Task.Delay(40);
            dialog = VisualTreeHelper.GetOpenPopupsForXamlRoot(App.MainWindow.Content.XamlRoot).Select(popup => popup.Child)
                .FirstOrDefault(child => child.Find<Button>().Any(button => button.Name == "PrimaryButton"));
        }
        return (open, dialog);
    }

    private static async Task PressOk((Task Open, DependencyObject Dialog) opened)
    {
        // Pressing the primary button closes the dialog, which lets the Open task finish.
        new ButtonAutomationPeer(opened.Dialog.Find<Button>().Single(button => button.Name == "PrimaryButton")).Invoke();
        await opened.Open;
    }

    // Chooses the type as a user does, from the open drop-down, which realizes the box's items.
    private static void Choose(DependencyObject dialog, int index)
    {
        ComboBox box = dialog.Find<ComboBox>()[0];
        box.IsDropDownOpen = true;
        box.SelectedIndex = index;
        box.IsDropDownOpen = false;
    }

    [Fact]
    public Task Workflow_SendsAMessageAndAcceptsOrSkipsEachProposal() => UnoHost.Run(async () =>
    {
        StoryElement mara = new("Mara", StoryItemType.Character);
        WorkflowPage page = await ShowWorkflow(mara);
        Assert.False(page.ById<Button>("SaveInterviewButton").IsEnabled);
        // The two "Field: value" parts give two proposals, as the count in the reply shows.
        Send(page, "Description: A keeper who never sleeps; Notes: Lost her brother at sea");
        // Send does not wait for the reply, so a short wait lets both messages and the status
        // entry arrive.
        await Task.Delay(100);
        Assert.Equal([typeof(ChatMessage), typeof(ChatMessage), typeof(StatusEntry)], page.ViewModel.ConversationList.Select(item => item.GetType()));
        Assert.Contains("I propose 2 update(s) to Mara. Review them on the right.", page.Texts());
        List<Grid> rows = page.Find<Grid>().Where(row => AutomationProperties.GetName(row) is "Description" or "Notes").ToList();
        Assert.Equal(2, rows.Count);
        // In each proposal row the first button accepts and the second skips. Accepting sets
        // Description, skipping leaves Notes empty, and both remove the proposal from the pending
        // list.
        new ButtonAutomationPeer(rows[0].Find<Button>()[0]).Invoke();
        new ButtonAutomationPeer(rows[1].Find<Button>()[1]).Invoke();
        Assert.Equal(("A keeper who never sleeps", string.Empty), (mara.Description, mara.Notes));
        Assert.Empty(page.ViewModel.PendingUpdateItems);

        // Saving writes the exchange into the element's Notes, each line prefixed "You:" or
        // "Collaborator:". The button is then disabled until there is a new exchange.
        page.Click("SaveInterviewButton");
        Assert.False(page.ById<Button>("SaveInterviewButton").IsEnabled);
        Assert.StartsWith("You: Description: A keeper", mara.Notes);
        Assert.Contains("Collaborator: I propose 2 update(s)", mara.Notes);

        // A second save keeps only the new exchange: each message once.
        Send(page, "Notes: She keeps a logbook of every ship that passes");
        await Task.Delay(100);
        page.Click("SaveInterviewButton");
        // Two lines from the first save and two from the second make four, because the first
        // exchange is not written again.
        string[] lines = mara.Notes.Split(Environment.NewLine);
        Assert.Equal(4, lines.Length);
        Assert.Equal(("You: Notes: She keeps a logbook of every ship that passes", "Collaborator: I propose 1 update(s) to Mara. Review them on the right."), (lines[2], lines[3]));
    });

    [Fact]
    public Task Workflow_ReviewStepsThroughTheProposalsOneAtATime() => UnoHost.Run(async () =>
    {
        StoryElement storm = new("Storm warning", StoryItemType.Scene);
        WorkflowPage page = await ShowWorkflow(storm);
        Send(page, "Description: Rain; Notes: The bell rings three times before dawn");
        await Task.Delay(100);
        WorkflowViewModel review = page.ViewModel;
        // Review starts on the first of two proposals and shows "(empty)" for a field with no
        // text. The craft panel shows for Description but not for Notes.
        Assert.Equal(("Description", "(empty)", "Rain", "1 of 2", Visibility.Visible), (review.CurrentReviewDisplayName,
            review.CurrentReviewExisting, review.CurrentReviewValue, review.ReviewProgress, review.CurrentReviewCraftVisibility));
        page.Click("WorkflowSkipButton");
        Assert.Equal(("Notes", "2 of 2", Visibility.Collapsed), (review.CurrentReviewDisplayName, review.ReviewProgress, review.CurrentReviewCraftVisibility));
        // The saved interview is now the Notes that accepting would replace.
        page.Click("SaveInterviewButton");
        Assert.Contains(storm.Notes, page.Texts());
        // Accepting the last proposal ends review mode.
        page.Click("WorkflowAcceptButton");
        Assert.Equal((false, Visibility.Collapsed), (review.IsInReviewMode, review.ReviewModeVisibility));
    });

    [Fact]
    public Task Workflow_OpensOnlyOnTheElementChosenInItsPicker() => UnoHost.Run(async () =>
    {
        // As an earlier picker dialog leaves the shared view model.
        Ioc.Default.GetRequiredService<ElementPickerVM>().SelectedElement = UnoHost.NewStory().StoryElements[3];
        // The app's private _host is read by reflection and emptied, so any content set afterwards
        // can only come from this Open.
        ContentControl host = (ContentControl)typeof(App).GetField("_host", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(Application.Current)!;
        host.Content = null;
        // OK with nothing chosen.
        await PressOk(await OpenInExample("Workflow"));
        // The selection left in the shared picker is not used, so the host stays empty.
        Assert.Null(host.Content);
    });

    [Fact]
    public Task ElementPicker_ASecondPickerInARunListsTheTypeChosenInIt() => UnoHost.Run(async () =>
    {
        UnoHost.NewStory();
        (Task Open, DependencyObject Dialog) first = await OpenInExample("ElementPicker");
        // Index 2 picks a different type from the later index 1. The second dialog's list
        // therefore shows that it follows its own choice, not the first picker's.
        Choose(first.Dialog, 2);
        await PressOk(first);
        (Task Open, DependencyObject Dialog) second = await OpenInExample("Workflow");
        Choose(second.Dialog, 1);
        Assert.Equal(["Mara", "Tobias"], second.Dialog.Find<ListView>()[0].Items.Cast<StoryElement>().Select(element => element.Name));
        await PressOk(second);
    });

    [Fact]
    public Task Workflow_AcceptRemainingLeavesTheWritersTextAndAcceptAllDoesNot() => UnoHost.Run(async () =>
    {
        StoryElement tobias = new("Tobias", StoryItemType.Character) { Notes = "My own notes" };
        WorkflowPage page = await ShowWorkflow(tobias);
        Send(page, "Description: A fisherman; Notes: Proposed notes");
        await Task.Delay(100);
        // Accept remaining takes proposals only for fields the writer has not filled. Description
        // is set, while Notes stays pending because it held the writer's text.
        page.Click("WorkflowAcceptRemainingButton");
        Assert.Equal(("A fisherman", "My own notes"), (tobias.Description, tobias.Notes));
        Assert.Equal("Notes", page.ViewModel.PendingUpdateItems.Single().Key);

        // Description now holds text that came from a proposal, and accept remaining still
        // replaces it, while the writer's Notes is kept.
        Send(page, "Description: An old fisherman");
        await Task.Delay(100);
        page.Click("WorkflowAcceptRemainingButton");
        Assert.Equal(("An old fisherman", "My own notes"), (tobias.Description, tobias.Notes));
        // Accept all applies the pending Notes proposal over the writer's own text.
        page.Click("WorkflowAcceptAllButton");
        Assert.Equal("Proposed notes", tobias.Notes);
    });
}
