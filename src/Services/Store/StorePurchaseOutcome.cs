/*
 * How a purchase ended; StoreDialogViewModel.Buy shows these as a success, warning or error
 * status.
 */
namespace StoryCADLib.Services.Store;

public enum StorePurchaseOutcome
{
    Succeeded,
    NotPurchased,
    Failed
}
