using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Input;
using Microsoft.UI.Xaml;
using StoryCADLib.Models;

namespace StoryCADLib.Collaborator.ViewModels;

/// <summary>
/// A conversation with the collaborator about one story element, and the review of the field
/// updates it proposes: the first pending update is the one under review.
/// </summary>
public partial class WorkflowViewModel : ObservableObject
{
    // Fields accepted in this session; Accept Remaining may overwrite these but not the writer's own text.
    private readonly HashSet<string> _sessionFields = [];
    private int _reviewTotal;
    // Messages already kept in the notes, so a later save adds only the rest.
    private int _savedMessages;

    public WorkflowViewModel() => PendingUpdateItems.CollectionChanged += (_, _) => RefreshReview();

    /// <summary>
    /// The element the conversation is about, handed in by the host.
    /// </summary>
    [ObservableProperty, NotifyPropertyChangedFor(nameof(ChatPlaceholder))]
    private StoryElement _element;

    [ObservableProperty] private string _inputText;
    [ObservableProperty] private bool _canSend = true;
    [ObservableProperty] private Visibility _progressVisibility = Visibility.Collapsed;
    [ObservableProperty] private bool _canPressSave;

    public ObservableCollection<object> ConversationList { get; } = [];

    public ObservableCollection<ProposedUpdate> PendingUpdateItems { get; } = [];

    public string ChatPlaceholder => $"Tell the collaborator about {Element?.Name}";

    public Visibility InterviewControlsVisibility => ConversationList.Count > 0 ? Visibility.Visible : Visibility.Collapsed;

    public bool HasPendingUpdates => PendingUpdateItems.Count > 0;

    public string PendingUpdatesHeader => $"Pending updates ({PendingUpdateItems.Count})";

    private ProposedUpdate Current => PendingUpdateItems.FirstOrDefault();

    public bool IsInReviewMode => Current is not null;

    public Visibility ReviewModeVisibility => IsInReviewMode ? Visibility.Visible : Visibility.Collapsed;

    public string CurrentReviewDisplayName => Current?.DisplayName;

    public string CurrentReviewExisting => Current is null ? null : FieldValue(Current.Key) is { Length: > 0 } text ? text : "(empty)";

    public string CurrentReviewValue => Current?.ProposedDisplay;

    public string CurrentReviewCraft => Current?.Craft;

    public Visibility CurrentReviewCraftVisibility => string.IsNullOrEmpty(Current?.Craft) ? Visibility.Collapsed : Visibility.Visible;

    public string ReviewProgress => $"{_reviewTotal - PendingUpdateItems.Count + 1} of {_reviewTotal}";

    /// <summary>
    /// Sends the input to the collaborator; sending is off until it answers.
    /// </summary>
    public async Task SendMessage()
    {
        if (!CanSend || string.IsNullOrWhiteSpace(InputText)) { return; }
        string message = InputText;
        InputText = string.Empty;
        ConversationList.Add(new ChatMessage("You", message, true));
        CanSend = false;
        ProgressVisibility = Visibility.Visible;
        try
        {
            CollaboratorReply reply = await Ioc.Default.GetRequiredService<ICollaborator>().Ask(message, Element);
            ConversationList.Add(new ChatMessage("Collaborator", reply.Text, false));
            ConversationList.Add(new StatusEntry($"Done in {reply.Steps.Count} steps", reply.Steps));
            OnPropertyChanged(nameof(InterviewControlsVisibility));
            // A new review counts from 1; proposals that arrive mid-review join its count.
            _reviewTotal = (HasPendingUpdates ? _reviewTotal : 0) + reply.Updates.Count;
            foreach (ProposedUpdate update in reply.Updates)
            {
                PendingUpdateItems.Add(update);
            }
            CanPressSave = true;
        }
        finally
        {
            CanSend = true;
            ProgressVisibility = Visibility.Collapsed;
        }
    }

    /// <summary>
    /// Writes the proposed value into the element's field.
    /// </summary>
    public void Accept(ProposedUpdate update)
    {
        typeof(StoryElement).GetProperty(update.Key)!.SetValue(Element, update.Value);
        _sessionFields.Add(update.Key);
        PendingUpdateItems.Remove(update);
    }

    public void Skip(ProposedUpdate update) => PendingUpdateItems.Remove(update);

    [RelayCommand]
    private void AcceptCurrent() => Accept(Current);

    [RelayCommand]
    private void SkipCurrent() => Skip(Current);

    /// <summary>
    /// Applies the rest only where the field is empty or was set in this session; updates of
    /// fields holding the writer's own text stay pending.
    /// </summary>
    [RelayCommand]
    private void AcceptRemaining()
    {
        foreach (ProposedUpdate update in PendingUpdateItems.ToList())
        {
            if (string.IsNullOrEmpty(FieldValue(update.Key)) || _sessionFields.Contains(update.Key))
            {
                Accept(update);
            }
        }
    }

    [RelayCommand]
    private void AcceptAll()
    {
        foreach (ProposedUpdate update in PendingUpdateItems.ToList())
        {
            Accept(update);
        }
    }

    /// <summary>
    /// Keeps the conversation's messages that no earlier save kept in the element's notes.
    /// </summary>
    [RelayCommand]
    private void SaveInterview()
    {
        List<ChatMessage> unsaved = ConversationList.OfType<ChatMessage>().Skip(_savedMessages).ToList();
        _savedMessages += unsaved.Count;
        string transcript = string.Join(Environment.NewLine, unsaved.Select(m => $"{m.Sender}: {m.Text}"));
        Element.Notes = string.IsNullOrEmpty(Element.Notes) ? transcript : Element.Notes + Environment.NewLine + transcript;
        // A Notes update under review would now replace the transcript: show it as the existing text.
        OnPropertyChanged(nameof(CurrentReviewExisting));
        CanPressSave = false;
    }

    private string FieldValue(string key) => (string)typeof(StoryElement).GetProperty(key)!.GetValue(Element);

    private void RefreshReview()
    {
        foreach (string name in new[] { nameof(HasPendingUpdates), nameof(PendingUpdatesHeader), nameof(IsInReviewMode),
                     nameof(ReviewModeVisibility), nameof(CurrentReviewDisplayName), nameof(CurrentReviewExisting),
                     nameof(CurrentReviewValue), nameof(CurrentReviewCraft), nameof(CurrentReviewCraftVisibility), nameof(ReviewProgress) })
        {
            OnPropertyChanged(name);
        }
    }
}
