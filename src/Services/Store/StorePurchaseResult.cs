namespace StoryCADLib.Services.Store;

/// <summary>
/// Represents the result of a Store product purchase
/// </summary>
public record StorePurchaseResult(StorePurchaseOutcome Outcome, string? ExtendedError = null);
