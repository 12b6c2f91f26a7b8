/*
 * Builds in code the item template for ChatMessage items in the conversation. Each item is a
 * vertical panel with a small semibold sender label above a rounded Border that holds the wrapped
 * text. The differences between the writer's and the collaborator's messages all come from
 * bindings to ChatMessage properties, so one template serves both.
 */
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Uno.UI.Helpers;

namespace StoryCADLib.Collaborator.Views
{
    public sealed partial class WorkflowPage : Page
    {
        // Template for one message in the conversation: an optional sender label above a rounded bubble.
        private static DataTemplate CreateChatMessageTemplate()
        {
            // The factory runs for each item the list realizes, so each item gets its own new
            // tree.
            return MarkupHelper.CreateDataTemplate(null, (_, _) => BuildChatMessage());
        }

        private static UIElement BuildChatMessage()
        {
            var panel = new StackPanel
            {
                Margin = new Thickness(0, 4, 0, 4),
                HorizontalAlignment = HorizontalAlignment.Stretch
            };
            // The panel's automation name is the message text, so assistive tools announce the
            // message itself.
            panel.SetBinding(AutomationProperties.NameProperty, new Binding
            {
                Path = new PropertyPath("Text"),
                Mode = BindingMode.OneWay
            });

            var senderText = new TextBlock
            {
                FontWeight = FontWeights.SemiBold,
                FontSize = 11,
                Opacity = 0.7
            };
            senderText.SetBinding(TextBlock.TextProperty, new Binding { Path = new PropertyPath("Sender") });
            senderText.SetBinding(UIElement.VisibilityProperty, new Binding { Path = new PropertyPath("SenderVisibility") });
            // The label follows BubbleAlignment, so for the collaborator it sits on the left; the
            // writer's label is collapsed by SenderVisibility.
            senderText.SetBinding(FrameworkElement.HorizontalAlignmentProperty, new Binding { Path = new PropertyPath("BubbleAlignment") });
            panel.Children.Add(senderText);

            var messageText = new TextBlock
            {
                TextWrapping = TextWrapping.Wrap
            };
            messageText.SetBinding(TextBlock.TextProperty, new Binding { Path = new PropertyPath("Text") });
            messageText.SetBinding(TextBlock.ForegroundProperty, new Binding { Path = new PropertyPath("TextBrush") });

            var bubble = new Border
            {
                CornerRadius = new CornerRadius(12),
                Padding = new Thickness(12, 8, 12, 8),
                Margin = new Thickness(0, 2, 0, 0),
                HorizontalAlignment = HorizontalAlignment.Stretch,
                Child = messageText
            };
            // Together with the foreground bound above, this gives the writer's messages white
            // text on the accent colour.
            bubble.SetBinding(Border.BackgroundProperty, new Binding { Path = new PropertyPath("BackgroundBrush") });
            panel.Children.Add(bubble);

            return panel;
        }
    }
}
