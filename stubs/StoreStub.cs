// Stand-in for the billing store, which is not rebuilt here. It lists a small catalogue of its
// own and answers every purchase unpaid; only a test's own call may set another Answer or make
// the store fail (Failure).
using StoryCADLib.Services.Store;

namespace StoryCADLib.Stubs;

public class StoreStub : IStoreService
{
    public Dictionary<StoreProductKind, List<StoreProduct>> Catalogue { get; } = new()
    {
        [StoreProductKind.Subscription] =
        [
            new("plan.monthly", "Monthly", "Collaborator, billed every month", "$9.99 / month"),
            new("plan.yearly", "Yearly", "Collaborator, billed once a year", "$99.99 / year")
        ],
        [StoreProductKind.Credits] =
        [
            new("credits.100", "100 credits", "For a few long interviews", "$4.99"),
            new("credits.500", "500 credits", "For a whole outline", "$19.99")
        ]
    };

    public StorePurchaseResult Answer { get; set; } = new(StorePurchaseOutcome.NotPurchased);

    public Exception Failure { get; set; }

    public async Task<IReadOnlyList<StoreProduct>> GetProducts(StoreProductKind kind)
    {
        await Reply();
        return Catalogue[kind];
    }

    public async Task<StorePurchaseResult> Purchase(StoreProduct product)
    {
        await Reply();
        return Answer;
    }

    // A moment's wait, as over the network, so the busy row shows.
    private async Task Reply()
    {
        await Task.Delay(300);
        if (Failure is not null) { throw Failure; }
    }
}
