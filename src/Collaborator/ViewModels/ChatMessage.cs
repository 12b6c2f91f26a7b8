using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;
using Windows.UI;

namespace StoryCADLib.Collaborator.ViewModels;

/// <summary>
/// One message of the conversation. The writer's sit right in an accent bubble with no sender
/// label; the collaborator's sit left under its name.
/// </summary>
public class ChatMessage(string sender, string text, bool fromWriter)
{
    public string Sender { get; } = sender;

    public string Text { get; } = text;

    public Visibility SenderVisibility { get; } = fromWriter ? Visibility.Collapsed : Visibility.Visible;

    public HorizontalAlignment BubbleAlignment { get; } = fromWriter ? HorizontalAlignment.Right : HorizontalAlignment.Left;

    public Brush TextBrush { get; } = new SolidColorBrush(fromWriter ? Colors.White : Colors.Black);

    public Brush BackgroundBrush { get; } = new SolidColorBrush(fromWriter ? Color.FromArgb(255, 0, 95, 184) : Color.FromArgb(255, 232, 232, 232));
}
