/*
 * The beta enrollment dialog's command, which opens the getting-started page through StoreLinks.
 */
using CommunityToolkit.Mvvm.Input;

namespace StoryCADLib.ViewModels.Store;

public partial class BetaEnrollmentDialogViewModel
{
    [RelayCommand]
    private Task OpenGettingStarted() => StoreLinks.Open(StoreLinks.GettingStarted);
}
