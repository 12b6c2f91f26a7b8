using CommunityToolkit.Mvvm.ComponentModel;
using StoryCADLib.Services.Store;

namespace StoryCADLib.ViewModels.Store;

public partial class BuyCreditsDialogViewModel : StoreDialogViewModel
{
    [ObservableProperty, NotifyPropertyChangedFor(nameof(HasPacks))]
    private List<StoreProduct> _packs = [];

    [ObservableProperty] private StoreProduct _selectedPack;

    public bool HasPacks => Packs.Count > 0;

    /// <summary>
    /// Lists the store's credit packs and selects the first.
    /// </summary>
    public async Task LoadPacks()
    {
        Packs = await LoadProducts(StoreProductKind.Credits);
        SelectedPack = Packs.FirstOrDefault();
    }

    /// <summary>
    /// The host's Buy button.
    /// </summary>
    public Task BuyPack() => Buy(SelectedPack);
}
