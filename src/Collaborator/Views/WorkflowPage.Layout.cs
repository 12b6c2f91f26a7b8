/*
 * Builds the workflow page's whole visual tree in code and wires its handlers. InitializeComponent
 * lays out a root grid split three to two. The left column holds the conversation list over a
 * progress bar and input box. The right column holds the pending-updates header and list, the
 * review panel for the first pending update, and the Accept All and Save Interview buttons. Each
 * control is passed to a Configure method, either on the page or on InterviewParts, which keeps a
 * reference to the page. The item buttons and the TryGet helpers route clicks and commands to
 * ViewModel, which is taken from the Ioc container when the page is constructed.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using StoryCADLib.Collaborator.ViewModels;
using Uno.UI.DataBinding;

namespace StoryCADLib.Collaborator.Views;

/// <summary>
/// The part the XAML compiler writes for a page with markup. This page has none, so its layout,
/// named parts and event and command hookups are written here.
/// </summary>
public sealed partial class WorkflowPage : Page
{
    /// <summary>
    /// Kept as fields so the handlers can reach them; LoadedHandler focuses InputTextBox.
    /// </summary>
    private AutoSuggestBox InputTextBox;
    private ProgressBar ResponseProgressBar;

    /// <summary>
    /// The bindings' "ViewModel." paths start here.
    /// </summary>
    public WorkflowViewModel ViewModel { get; } = Ioc.Default.GetRequiredService<WorkflowViewModel>();

    /// <summary>
    /// The selector is placed in Resources before any list is configured, so it is in place when
    /// the lists are set up.
    /// </summary>
    private void InitializeComponent()
    {
        var parts = new InterviewParts { Page = this };
        Resources["ChatTemplateSelector"] = new ChatTemplateSelector();

        // Left: the conversation, then the progress bar over the input box.
        var conversation = new ListView();
        parts.ConfigureConversationList(conversation);
        var progressBar = new ProgressBar { IsIndeterminate = true };
        parts.ConfigureResponseProgressBar(progressBar);
        var inputBox = new AutoSuggestBox { QueryIcon = new SymbolIcon(Symbol.Send) };
        parts.ConfigureInputTextBox(inputBox);
        var input = NewGrid(2, progressBar, inputBox);
        input.ColumnDefinitions.Add(new ColumnDefinition());
        input.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        Grid.SetRow(input, 1);
        var left = NewGrid(2, conversation, input);
        left.RowDefinitions[0].Height = new GridLength(1, GridUnitType.Star);

        // Right: the pending updates, the review of the first one, and the interview's buttons.
        var header = new TextBlock { FontWeight = Microsoft.UI.Text.FontWeights.SemiBold, Margin = new Thickness(0, 0, 0, 8) };
        ConfigurePendingUpdatesHeader(header);
        var reviewBorder = new Border { BorderThickness = new Thickness(1), CornerRadius = new CornerRadius(4) };
        ConfigureReviewBorder(reviewBorder);
        var list = new ListView { SelectionMode = ListViewSelectionMode.None, ItemTemplate = CreateUpdateItemTemplate(), ItemsPanel = CreateUpdatesPanelTemplate() };
        ConfigurePendingUpdatesList(list);
        var pendingBorder = new Border { Padding = new Thickness(8), Child = new ScrollViewer { Content = list } };
        ConfigurePendingUpdatesBorder(pendingBorder);

        var displayName = new TextBlock { FontWeight = Microsoft.UI.Text.FontWeights.SemiBold };
        ConfigureCurrentReviewDisplayName(displayName);
        var existingLabel = new TextBlock { Text = "Existing" };
        ConfigureExistingLabel(existingLabel);
        var existing = new TextBlock { TextWrapping = TextWrapping.Wrap };
        ConfigureCurrentReviewExisting(existing);
        var proposedLabel = new TextBlock { Text = "Proposed" };
        ConfigureProposedLabel(proposedLabel);
        var value = new TextBlock { TextWrapping = TextWrapping.Wrap };
        ConfigureCurrentReviewValue(value);
        var highlight = new Border { Padding = new Thickness(6), CornerRadius = new CornerRadius(4), Child = value };
        ConfigureReviewHighlightBorder(highlight);
        var craft = new TextBlock { TextWrapping = TextWrapping.Wrap, FontStyle = Windows.UI.Text.FontStyle.Italic };
        ConfigureCurrentReviewCraft(craft);
        var progress = new TextBlock();
        ConfigureReviewProgress(progress);
        var accept = new Button { Content = "Accept" };
        ConfigureAcceptButton(accept);
        var skip = new Button { Content = "Skip" };
        ConfigureSkipButton(skip);
        var acceptRemaining = new Button { Content = "Accept Remaining" };
        ConfigureAcceptRemainingButton(acceptRemaining);
        var reviewPanel = new StackPanel { Spacing = 4, Margin = new Thickness(0, 8, 0, 0) };
        foreach (UIElement part in new UIElement[] { displayName, existingLabel, existing, proposedLabel, highlight, craft, progress,
                     new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8, Children = { accept, skip, acceptRemaining } } })
        {
            reviewPanel.Children.Add(part);
        }
        ConfigureReviewPanel(reviewPanel);

        var acceptAll = new Button { Content = "Accept All" };
        parts.ConfigureAcceptAllButton(acceptAll);
        var save = new Button { Content = "Save Interview" };
        parts.ConfigureSaveInterviewButton(save);
        var interview = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8, Margin = new Thickness(0, 8, 0, 0), Children = { acceptAll, save } };
        parts.ConfigureInterviewControls(interview);
        Grid.SetRow(interview, 3);
        var right = NewGrid(4, header, reviewBorder, pendingBorder, reviewPanel, interview);
        right.RowDefinitions[1].Height = new GridLength(1, GridUnitType.Star);
        Grid.SetColumn(right, 1);

        var root = NewGrid(0, left, right);
        root.Padding = new Thickness(16);
        root.ColumnSpacing = 16;
        root.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
        root.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
        Content = root;
    }

    // A grid of Auto rows holding the children, which set their own rows and columns.
    private static Grid NewGrid(int rows, params UIElement[] children)
    {
        var grid = new Grid();
        // Every row is Auto. Callers turn a row to Star afterwards, and a count of 0, as for the
        // root, adds no rows.
        for (int row = 0; row < rows; row++)
        {
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        }
        foreach (UIElement child in children)
        {
            grid.Children.Add(child);
        }
        return grid;
    }

    // The row's DataContext is its proposed update.
    private void AcceptItemButton_Click(object sender, RoutedEventArgs e) => ViewModel.Accept((ProposedUpdate)((FrameworkElement)sender).DataContext);

    /// <summary>
    /// As with Accept, the clicked row's DataContext is cast to ProposedUpdate and passed to the
    /// view model.
    /// </summary>
    private void SkipItemButton_Click(object sender, RoutedEventArgs e) => ViewModel.Skip((ProposedUpdate)((FrameworkElement)sender).DataContext);

    private static bool TryGetAcceptCurrentCommand(WorkflowPage page, out object instance) => TryGetCommand(page.ViewModel?.AcceptCurrentCommand, out instance);

    private static bool TryGetSkipCurrentCommand(WorkflowPage page, out object instance) => TryGetCommand(page.ViewModel?.SkipCurrentCommand, out instance);

    private static bool TryGetAcceptRemainingCommand(WorkflowPage page, out object instance) => TryGetCommand(page.ViewModel?.AcceptRemainingCommand, out instance);

    private static bool TryGetAcceptAllCommand(WorkflowPage page, out object instance) => TryGetCommand(page.ViewModel?.AcceptAllCommand, out instance);

    private static bool TryGetSaveInterviewCommand(WorkflowPage page, out object instance) => TryGetCommand(page.ViewModel?.SaveInterviewCommand, out instance);

    private static bool TryGetCommand(object command, out object instance)
    {
        // Hands back the command and reports whether there is one; a null ViewModel gives false
        // through the ?. in the callers.
        instance = command;
        return command is not null;
    }

    private sealed partial class InterviewParts
    {
        /// <summary>
        /// The page this helper configures controls for.
        /// </summary>
        internal WorkflowPage Page;
    }

    /// <summary>
    /// Chat messages get the bubble template, status entries the collapsible steps template.
    /// </summary>
    private sealed partial class ChatTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Both templates are built once per selector and reused for every item.
        /// </summary>
        private readonly DataTemplate _chat = CreateChatMessageTemplate();
        private readonly DataTemplate _status = CreateStatusTemplate();

        /// <summary>
        /// Anything that is not a StatusEntry, including a ChatMessage, gets the chat template.
        /// </summary>
        protected override DataTemplate SelectTemplateCore(object item) => item is StatusEntry ? _status : _chat;

        protected override DataTemplate SelectTemplateCore(object item, DependencyObject container) => SelectTemplateCore(item);
    }

    private static class InputBoxHandlers
    {
        /// <summary>
        /// The handlers hold the page through a ManagedWeakReference; once the page is collected,
        /// Target is null and the handler does nothing.
        /// </summary>
        internal sealed class QuerySubmittedHandler(ManagedWeakReference owner)
        {
            // Enter in the input box sends the message.
            public void Invoke(AutoSuggestBox sender, AutoSuggestBoxQuerySubmittedEventArgs args) =>
                _ = (owner.Target as WorkflowPage)?.ViewModel.SendMessage();
        }

        internal sealed class LoadedHandler(ManagedWeakReference owner)
        {
            // The input box takes the focus when the page opens.
            public void Invoke(object sender, RoutedEventArgs args) =>
                (owner.Target as WorkflowPage)?.InputTextBox.Focus(FocusState.Programmatic);
        }
    }
}
