namespace StoryCADLib.Services.Store;

public enum StoreProductKind
{
    Subscription,
    Credits
}

/// <summary>
/// The billing store: what it offers of one kind, and buying one product.
/// </summary>
public interface IStoreService
{
    Task<IReadOnlyList<StoreProduct>> GetProducts(StoreProductKind kind);

    Task<StorePurchaseResult> Purchase(StoreProduct product);
}
