using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Markup;
using StoryCADLib.Collaborator.ViewModels;
using StoryCADLib.Services.Logging;

namespace StoryCADLib.Collaborator.Views;

/// <summary>
/// Workflow status panel.
/// Shows a collapsible status header row and a step-by-step list.
/// The header text and all step display data are driven by the ViewModel.
/// </summary>
public sealed partial class WorkflowPage : Page
{
    public WorkflowPage()
    {
        // Must run before any named element from the XAML is touched, or those fields are still
        // null.
        this.InitializeComponent();
    }

    /// <summary>
    /// Builds the status template: an expander whose header shows the
    /// status text and whose content lists the workflow steps.
    /// </summary>
    private static DataTemplate CreateStatusTemplate()
    {
        // The default namespace must be declared because XamlReader.Load parses this string
        // standalone; without it Expander, TextBlock and ItemsControl cannot be resolved and
        // loading throws.
        const string xaml =
            "<DataTemplate xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\">" +
            "<Expander Margin=\"0,4,0,4\" HorizontalAlignment=\"Stretch\" HorizontalContentAlignment=\"Stretch\" IsExpanded=\"False\"" +
            " AutomationProperties.Name=\"{Binding StatusHeader, Mode=OneWay}\">" +
            "<Expander.Header>" +
            "<TextBlock FontSize=\"11\" TextTrimming=\"CharacterEllipsis\" Text=\"{Binding StatusHeader}\"" +
            " Foreground=\"{ThemeResource TextFillColorSecondaryBrush}\"/>" +
            "</Expander.Header>" +
            "<ItemsControl ItemsSource=\"{Binding Steps}\">" +
            "<ItemsControl.ItemTemplate>" +
            "<DataTemplate>" +
            "<TextBlock FontSize=\"11\" TextWrapping=\"Wrap\" Margin=\"0,1\" Text=\"{Binding}\"" +
            " Foreground=\"{ThemeResource TextFillColorSecondaryBrush}\"/>" +
            "</DataTemplate>" +
            "</ItemsControl.ItemTemplate>" +
            "</ItemsControl>" +
            "</Expander>" +
            "</DataTemplate>";

        // Parsed on every call, so each caller gets a fresh template; malformed markup surfaces
        // here as an exception rather than at build time.
        return (DataTemplate)XamlReader.Load(xaml);
    }
}
