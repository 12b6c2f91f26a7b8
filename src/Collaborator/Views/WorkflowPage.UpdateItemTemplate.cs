/*
 * Builds, in code rather than markup, the row template and the items panel for the workflow page's
 * list of proposed updates. CreateUpdateItemTemplate wraps BuildUpdateItem so that each row gets
 * its own element tree, whose bindings read the row item's Key, DisplayName, KindCaption and
 * ProposedDisplay. Each row is a three-column grid: name and kind, proposed value, and accept and
 * skip buttons made by CreateActionButton and wired to the page's click handlers. Theme brushes
 * and the symbol font come from application resources and are applied only when they resolve to
 * the expected type.
 */
using StoryCADLib.Collaborator.ViewModels;
using Windows.Graphics;
using Microsoft.UI;
using Microsoft.UI.Text;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;
using WinRT.Interop;
using Uno.UI.Helpers;

namespace StoryCADLib.Collaborator.Views
{
    /// <summary>
    /// Workflow page. Each proposed update can be accepted or skipped.
    /// </summary>
    public sealed partial class WorkflowPage : Page
    {
        /// <summary>
        /// Template for one proposed update: name and kind, the proposed value,
        /// and buttons to accept or skip it.
        /// </summary>
        private DataTemplate CreateUpdateItemTemplate()
        {
            // The factory ignores both of its arguments and builds a new tree each time the
            // template is instantiated, so the rows never share elements or event subscriptions.
            return MarkupHelper.CreateDataTemplate(this, (_, _) => BuildUpdateItem());
        }

        /// <summary>
        /// Items panel that stacks from the bottom and keeps the last item in view.
        /// </summary>
        private static ItemsPanelTemplate CreateUpdatesPanelTemplate()
        {
            // The owner is null because this method is static and has no page instance to pass.
            return MarkupHelper.CreateItemsPanelTemplate(null, (_, _) => new ItemsStackPanel
            {
                VerticalAlignment = VerticalAlignment.Bottom,
                ItemsUpdatingScrollMode = ItemsUpdatingScrollMode.KeepLastItemInView
            });
        }

        private UIElement BuildUpdateItem()
        {
            // The 1-pixel bottom border is the only separator between stacked rows.
            var root = new Grid
            {
                Padding = new Thickness(0, 8, 0, 8),
                BorderThickness = new Thickness(0, 0, 0, 1)
            };
            // The brush is set only when the resource resolves to a Brush; otherwise the border
            // keeps its default brush.
            if (Application.Current.Resources["CardStrokeColorDefaultBrush"] is Brush strokeBrush)
            {
                root.BorderBrush = strokeBrush;
            }
            // Assistive technology announces each row by its Key rather than its DisplayName.
            root.SetBinding(AutomationProperties.NameProperty,
                new Binding { Path = new PropertyPath("Key"), Mode = BindingMode.OneWay });

            // The fixed third column is subtracted first and the rest is split 1:3. For example, a
            // 464-pixel row leaves 400 pixels, giving 100 for the header and 300 for the proposed
            // value.
            root.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            root.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            root.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(64, GridUnitType.Pixel) });

            // Name and kind of the item being updated
            var header = new StackPanel
            {
                VerticalAlignment = VerticalAlignment.Top,
                Margin = new Thickness(0, 0, 8, 0)
            };

            var displayName = new TextBlock
            {
                FontWeight = FontWeights.SemiBold,
                TextWrapping = TextWrapping.Wrap
            };
            displayName.SetBinding(TextBlock.TextProperty, new Binding { Path = new PropertyPath("DisplayName") });
            // The tooltip shows the raw Key behind the friendly display name.
            displayName.SetBinding(ToolTipService.ToolTipProperty, new Binding { Path = new PropertyPath("Key") });
            header.Children.Add(displayName);

            var kindCaption = new TextBlock
            {
                FontSize = 11,
                Opacity = 0.6,
                TextWrapping = TextWrapping.Wrap
            };
            kindCaption.SetBinding(TextBlock.TextProperty, new Binding { Path = new PropertyPath("KindCaption") });
            if (Application.Current.Resources["TextFillColorSecondaryBrush"] is Brush secondaryBrush)
            {
                kindCaption.Foreground = secondaryBrush;
            }
            header.Children.Add(kindCaption);

            root.Children.Add(header);

            // Proposed value
            var proposed = new TextBlock
            {
                Opacity = 0.9,
                VerticalAlignment = VerticalAlignment.Top,
                TextWrapping = TextWrapping.Wrap,
                Margin = new Thickness(0, 0, 8, 0)
            };
            // The header is left at the default column 0.
            Grid.SetColumn(proposed, 1);
            proposed.SetBinding(TextBlock.TextProperty, new Binding { Path = new PropertyPath("ProposedDisplay") });
            root.Children.Add(proposed);

            // Accept / skip buttons
            var actions = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Spacing = 4,
                VerticalAlignment = VerticalAlignment.Top
            };
            Grid.SetColumn(actions, 2);

            // The handlers are attached to buttons built for this row only, because the factory
            // creates a fresh tree per row.
            var acceptButton = CreateActionButton("\uE73E", "Accept this update", "Accept update");
            acceptButton.Click += AcceptItemButton_Click;
            actions.Children.Add(acceptButton);

            var skipButton = CreateActionButton("\uE711", "Skip this update", "Skip update");
            skipButton.Click += SkipItemButton_Click;
            actions.Children.Add(skipButton);

            root.Children.Add(actions);

            return root;
        }

        /// <summary>
        /// The transparent background and zero border leave only the icon visible. The tooltip
        /// serves pointer users and the automation name serves screen readers.
        /// </summary>
        private static Button CreateActionButton(string glyph, string toolTip, string automationName)
        {
            var icon = new FontIcon
            {
                Glyph = glyph,
                FontSize = 12
            };
            // If the resource is missing or is not a FontFamily, the icon keeps its default font.
            if (Application.Current.Resources["SymbolThemeFontFamily"] is FontFamily symbolFont)
            {
                icon.FontFamily = symbolFont;
            }

            var button = new Button
            {
                Padding = new Thickness(5),
                Background = new SolidColorBrush(Colors.Transparent),
                BorderThickness = new Thickness(0),
                Content = icon
            };
            ToolTipService.SetToolTip(button, toolTip);
            AutomationProperties.SetName(button, automationName);
            return button;
        }
    }
}
