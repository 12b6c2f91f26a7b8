/*
 * Shows a help page whose checkbox turns the startup dialog on or off, saving the preference as
 * soon as the box is clicked.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using StoryCADLib.DAL;
using StoryCADLib.ViewModels;

namespace StoryCADLib.Services.Dialogs;

public sealed partial class HelpPage : Page
{
    /// <summary>
    /// Field initializers run before the constructor body, so the view model exists before
    /// InitializeComponent.
    /// </summary>
    public HelpPageViewModel ViewModel { get; } = new();

    public HelpPage() => this.InitializeComponent();

    // ReSharper disable once AsyncVoidMethod
    private async void Clicked(object sender, RoutedEventArgs e)
    {
        // Show this the next time we open
        var preferences = Ioc.Default.GetService<PreferenceService>();
        // Checked means the dialog is hidden, so checked stores ShowStartupDialog as false.
        preferences!.Model.ShowStartupDialog = !(sender as CheckBox)!.IsChecked!.Value; // Reversed logic
        // Save preferences
        PreferencesIo preferencesIo = new();
        // Saves the whole shared preferences model, not just this flag, on every click.
        await preferencesIo.WritePreferences(preferences.Model);
    }
}
