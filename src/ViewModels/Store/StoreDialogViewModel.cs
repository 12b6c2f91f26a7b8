using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.DependencyInjection;
using Microsoft.UI.Xaml.Controls;
using StoryCADLib.Services.Store;

namespace StoryCADLib.ViewModels.Store;

/// <summary>
/// What the subscribe and buy-credits dialogs share: asking the store for its products and
/// buying one, with the busy row on meanwhile and the outcome in the status bar.
/// </summary>
public abstract partial class StoreDialogViewModel : ObservableObject
{
    [ObservableProperty] private bool _isBusy;
    [ObservableProperty] private bool _hasStatus;
    [ObservableProperty] private InfoBarSeverity _statusSeverity;
    [ObservableProperty] private string _statusMessage;

    private static IStoreService Store => Ioc.Default.GetRequiredService<IStoreService>();

    /// <summary>
    /// The store's products of one kind; none, or a store error, shows an error status.
    /// </summary>
    protected async Task<List<StoreProduct>> LoadProducts(StoreProductKind kind)
    {
        List<StoreProduct> products = await AskStore(async () => (await Store.GetProducts(kind)).ToList()) ?? [];
        if (products.Count == 0 && !HasStatus)
        {
            ShowStatus(InfoBarSeverity.Error, "The store has nothing to offer right now. Please try again later.");
        }
        return products;
    }

    protected async Task Buy(StoreProduct product)
    {
        StorePurchaseResult result = await AskStore(() => Store.Purchase(product));
        switch (result?.Outcome)
        {
            case StorePurchaseOutcome.Succeeded:
                ShowStatus(InfoBarSeverity.Success, $"Thank you! {product.DisplayName} is yours.");
                break;
            case StorePurchaseOutcome.NotPurchased:
                ShowStatus(InfoBarSeverity.Warning, "The purchase was not completed.");
                break;
            case StorePurchaseOutcome.Failed:
                ShowStatus(InfoBarSeverity.Error, $"The purchase failed: {result.ExtendedError}");
                break;
        }
    }

    // A store error is shown as an error status and gives the default answer.
    private async Task<T> AskStore<T>(Func<Task<T>> ask)
    {
        IsBusy = true;
        HasStatus = false;
        try
        {
            return await ask();
        }
        catch (Exception e)
        {
            ShowStatus(InfoBarSeverity.Error, $"The store could not be reached: {e.Message}");
            return default;
        }
        finally
        {
            IsBusy = false;
        }
    }

    private void ShowStatus(InfoBarSeverity severity, string message)
    {
        StatusSeverity = severity;
        StatusMessage = message;
        HasStatus = true;
    }
}
