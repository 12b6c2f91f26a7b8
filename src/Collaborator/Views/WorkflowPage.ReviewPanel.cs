/*
 * Wires already-created controls into the page's review layout. Each Configure method stores its
 * control in a field and then, as needed, sets its grid row, attaches one-way bindings, applies
 * theme resources, assigns an automation id or hooks up a command. Bindings use the page itself as
 * the source, with paths starting at its ViewModel property, so displayed text, visibility and
 * enabled state follow the view model. Button commands are looked up only when the button raises
 * Loaded. Theme values come from application resources and are skipped when the key is missing.
 */
using System;
using System.Windows.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;

namespace StoryCADLib.Collaborator.Views;

/// <summary>
/// Page that lists the pending updates and lets the user review them one field at a time.
/// Shows a pending-updates header and list, a review panel with the existing and proposed value
/// of the current field (plus optional craft notes and the review progress), and Accept / Skip /
/// Accept Remaining buttons that are enabled while the page is in review mode.
/// </summary>
public sealed partial class WorkflowPage : Page
{
    private TextBlock _pendingUpdatesHeader;
    private Border _pendingUpdatesBorder;
    private ItemsControl _pendingUpdatesList;
    private Border _reviewBorder;
    private TextBlock _currentReviewDisplayName;
    private TextBlock _existingLabel;
    private TextBlock _currentReviewExisting;
    private TextBlock _proposedLabel;
    private TextBlock _currentReviewValue;
    private TextBlock _currentReviewCraft;
    private Border _reviewHighlightBorder;
    private Button _acceptButton;
    private Button _skipButton;
    private Button _acceptRemainingButton;
    private TextBlock _reviewProgress;
    private StackPanel _reviewPanel;

    private void ConfigurePendingUpdatesHeader(TextBlock header)
    {
        _pendingUpdatesHeader = header;
        Grid.SetRow(header, 0);
        BindToViewModel(header, TextBlock.TextProperty, "ViewModel.PendingUpdatesHeader");
    }

    private void ConfigurePendingUpdatesBorder(Border border)
    {
        _pendingUpdatesBorder = border;
        // Row 1 is also given to the review border, so both borders occupy the same grid row.
        Grid.SetRow(border, 1);
        ApplyThemeResource(border, Border.BackgroundProperty, "CardStrokeColorDefaultBrush");
    }

    private void ConfigurePendingUpdatesList(ItemsControl list)
    {
        _pendingUpdatesList = list;
        BindToViewModel(list, ItemsControl.ItemsSourceProperty, "ViewModel.PendingUpdateItems");
    }

    private void ConfigureReviewBorder(Border border)
    {
        _reviewBorder = border;
        Grid.SetRow(border, 1);
        ApplyThemeResource(border, Border.BackgroundProperty, "CardBackgroundFillColorSecondaryBrush");
        ApplyThemeResource(border, Border.BorderBrushProperty, "CardStrokeColorDefaultBrush");
    }

    private void ConfigureCurrentReviewDisplayName(TextBlock text)
    {
        _currentReviewDisplayName = text;
        BindToViewModel(text, TextBlock.TextProperty, "ViewModel.CurrentReviewDisplayName");
    }

    private void ConfigureExistingLabel(TextBlock text)
    {
        _existingLabel = text;
        ApplyThemeResource(text, TextBlock.ForegroundProperty, "TextFillColorSecondaryBrush");
    }

    private void ConfigureCurrentReviewExisting(TextBlock text)
    {
        _currentReviewExisting = text;
        BindToViewModel(text, TextBlock.TextProperty, "ViewModel.CurrentReviewExisting");
    }

    private void ConfigureProposedLabel(TextBlock text)
    {
        _proposedLabel = text;
        ApplyThemeResource(text, TextBlock.ForegroundProperty, "TextFillColorSecondaryBrush");
    }

    private void ConfigureCurrentReviewValue(TextBlock text)
    {
        _currentReviewValue = text;
        BindToViewModel(text, TextBlock.TextProperty, "ViewModel.CurrentReviewValue");
    }

    private void ConfigureCurrentReviewCraft(TextBlock text)
    {
        _currentReviewCraft = text;
        BindToViewModel(text, TextBlock.TextProperty, "ViewModel.CurrentReviewCraft");
        // No converter is attached, so the bound view-model value is applied to Visibility exactly
        // as it is supplied.
        BindToViewModel(text, UIElement.VisibilityProperty, "ViewModel.CurrentReviewCraftVisibility");
    }

    private void ConfigureReviewHighlightBorder(Border border)
    {
        _reviewHighlightBorder = border;
        ApplyThemeResource(border, Border.BackgroundProperty, "SystemAccentColorLight2");
    }

    private void ConfigureAcceptButton(Button button)
    {
        _acceptButton = button;
        // The lookup runs on each Loaded event rather than now. If it returns false, the delegate
        // yields null and the button keeps whatever Command it already had.
        SetCommandWhenLoaded(button, () => TryGetAcceptCurrentCommand(this, out var command) ? command : null);
        // All three review buttons bind IsEnabled to the same IsInReviewMode value, so they are
        // enabled or disabled together.
        BindToViewModel(button, Control.IsEnabledProperty, "ViewModel.IsInReviewMode");
        ApplyThemeResource(button, FrameworkElement.StyleProperty, "AccentButtonStyle");
        AutomationProperties.SetAutomationId(button, "WorkflowAcceptButton");
    }

    private void ConfigureSkipButton(Button button)
    {
        _skipButton = button;
        SetCommandWhenLoaded(button, () => TryGetSkipCurrentCommand(this, out var command) ? command : null);
        BindToViewModel(button, Control.IsEnabledProperty, "ViewModel.IsInReviewMode");
        AutomationProperties.SetAutomationId(button, "WorkflowSkipButton");
    }

    private void ConfigureAcceptRemainingButton(Button button)
    {
        _acceptRemainingButton = button;
        SetCommandWhenLoaded(button, () => TryGetAcceptRemainingCommand(this, out var command) ? command : null);
        BindToViewModel(button, Control.IsEnabledProperty, "ViewModel.IsInReviewMode");
        AutomationProperties.SetAutomationId(button, "WorkflowAcceptRemainingButton");
        // The tooltip tells the user what this button applies and which fields it leaves alone.
        ToolTipService.SetToolTip(button, "Applies empty/session fields only; leaves fields that already have your text");
    }

    private void ConfigureReviewProgress(TextBlock text)
    {
        _reviewProgress = text;
        BindToViewModel(text, TextBlock.TextProperty, "ViewModel.ReviewProgress");
        ApplyThemeResource(text, TextBlock.ForegroundProperty, "TextFillColorSecondaryBrush");
    }

    private void ConfigureReviewPanel(StackPanel panel)
    {
        _reviewPanel = panel;
        // Row 2 puts the review panel below the row-1 borders. Its visibility, not this row,
        // decides whether it is shown.
        Grid.SetRow(panel, 2);
        BindToViewModel(panel, UIElement.VisibilityProperty, "ViewModel.ReviewModeVisibility");
    }

    private void BindToViewModel(FrameworkElement element, DependencyProperty property, string path)
    {
        // Because Source is the page, the path is resolved from the page's own members, which is
        // why every path begins with ViewModel. OneWay means the controls never write values back
        // to the view model.
        element.SetBinding(property, new Binding
        {
            Source = this,
            Path = new PropertyPath(path),
            Mode = BindingMode.OneWay
        });
    }

    private static void SetCommandWhenLoaded(Button button, Func<object> getCommand)
    {
        // A handler is added on every call, so configuring the same button twice runs the lookup
        // twice per load. Loaded can fire again when the button re-enters the visual tree, and
        // each time the command is read afresh.
        button.Loaded += (_, _) =>
        {
            // The pattern match rejects both null and any object that is not an ICommand, leaving
            // Command untouched in either case.
            if (getCommand() is ICommand command)
            {
                button.Command = command;
            }
        };
    }

    private static void ApplyThemeResource(DependencyObject element, DependencyProperty property, string key)
    {
        // The null-conditional check covers a missing Application or resource dictionary. An
        // unknown key leaves the property at its current value without raising an error.
        if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var value))
        {
            // A Color resource such as SystemAccentColorLight2 is wrapped in a new SolidColorBrush
            // so it can be assigned to a Brush property. Brushes, styles and other values are set
            // exactly as they were found.
            element.SetValue(property, value is Windows.UI.Color color ? new SolidColorBrush(color) : value);
        }
    }
}
