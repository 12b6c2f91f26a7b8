/*
 * Backs the subscription dialog on top of StoreDialogViewModel, which supplies the busy flag and
 * status bar. LoadPlans fetches the store's subscription products and selects the first one.
 * Subscribe buys whichever plan is selected. Three commands open the getting-started, terms and
 * privacy pages.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using StoryCADLib.Services.Store;

namespace StoryCADLib.ViewModels.Store;

public partial class SubscribeDialogViewModel : StoreDialogViewModel
{
    [ObservableProperty, NotifyPropertyChangedFor(nameof(HasPlans))]
    private List<StoreProduct> _plans = [];

    /// <summary>
    /// Raising PriceSummary's change here updates the summary line on every plan change, including
    /// when no plan is selected.
    /// </summary>
    [ObservableProperty, NotifyPropertyChangedFor(nameof(PriceSummary))]
    private StoreProduct _selectedPlan;

    public bool HasPlans => Plans.Count > 0;

    /// <summary>
    /// For a plan named "Monthly" priced "$4.99", this reads "Monthly: $4.99, renewed automatically
    /// until you cancel."
    /// </summary>
    public string PriceSummary => SelectedPlan is null
        ? string.Empty
        : $"{SelectedPlan.DisplayName}: {SelectedPlan.DisplayPrice}, renewed automatically until you cancel.";

    /// <summary>
    /// Lists the store's plans and selects the first.
    /// </summary>
    public async Task LoadPlans()
    {
        Plans = await LoadProducts(StoreProductKind.Subscription);
        // An empty list leaves no plan selected, so PriceSummary becomes empty.
        SelectedPlan = Plans.FirstOrDefault();
    }

    /// <summary>
    /// The host's Subscribe button.
    /// </summary>
    public Task Subscribe() => Buy(SelectedPlan);

    [RelayCommand]
    private Task OpenGettingStarted() => StoreLinks.Open(StoreLinks.GettingStarted);

    [RelayCommand]
    private Task OpenTerms() => StoreLinks.Open("terms/");

    [RelayCommand]
    private Task OpenPrivacy() => StoreLinks.Open("privacy/");
}
