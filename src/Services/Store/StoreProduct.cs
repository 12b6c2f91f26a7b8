namespace StoryCADLib.Services.Store;

/// <summary>
/// A subscription plan or credit pack as the store offers it.
/// </summary>
public record StoreProduct(string Id, string DisplayName, string Description, string DisplayPrice);
