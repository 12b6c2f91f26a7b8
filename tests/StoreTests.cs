/*
 * Checks the subscribe, credits and beta dialogs against the store registered in the container.
 * The file casts that store to StoreStub so it can swap the Catalogue, Answer and Failure between
 * calls. Each reply waits 300 ms, so a load that has started can be seen busy before it is
 * awaited. Tests that change the store put the old value back straight after the call that needed
 * the change, since one store serves every test in the collection. The last test records the pages
 * the link buttons hand to the system launcher.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using StoryCADLib.Services.Dialogs;
using StoryCADLib.Services.Store;
using StoryCADLib.Stubs;
using StoryCADLib.ViewModels.Store;

namespace StoryCADLib.Tests;

[Collection("Uno")]
public class StoreTests
{
    /// <summary>
    /// The cast throws if the container holds another IStoreService, which would stop every test in
    /// this class.
    /// </summary>
    private static readonly StoreStub Store = (StoreStub)Ioc.Default.GetRequiredService<IStoreService>();

    [Fact]
    public Task Subscribe_ListsThePlansFollowsTheSelectionAndShowsTheUnpaidOutcome() => UnoHost.Run(async () =>
    {
        SubscribeDialogViewModel plans = Ioc.Default.GetRequiredService<SubscribeDialogViewModel>();
        SubscribeDialog page = await UnoHost.Show(new SubscribeDialog(plans));
        // The load is started but not awaited, so the ring is active during the 300 ms reply
        // delay. Awaiting it afterwards lets the list fill.
        Task loading = plans.LoadPlans();
        Assert.Contains(page.Find<ProgressRing>(), ring => ring.IsActive);
        await loading;
        RadioButtons choice = page.Find<RadioButtons>().Single();
        // After loading, the first plan in the catalogue, the monthly one, is selected by default,
        // so the summary names it.
        Assert.Equal(plans.Plans[0], choice.SelectedItem);
        Assert.Contains("$99.99 / year", page.Texts());
        Assert.StartsWith("Monthly: $9.99 / month", plans.PriceSummary);
        // Setting the RadioButtons selection reaches the view model, and the page then shows the
        // yearly plan's summary.
        choice.SelectedItem = plans.Plans[1];
        Assert.Contains("Yearly: $99.99 / year, renewed automatically until you cancel.", page.Texts());
        // With the default Answer of NotPurchased, subscribing yields a warning rather than a
        // success.
        await plans.Subscribe();
        InfoBar status = page.Find<InfoBar>().Single();
        Assert.Equal((true, InfoBarSeverity.Warning, "The purchase was not completed."), (status.IsOpen, status.Severity, status.Message));
    });

    [Fact]
    public Task BuyCredits_ListsThePacksAndShowsTheUnpaidOutcome() => UnoHost.Run(async () =>
    {
        BuyCreditsDialogViewModel packs = Ioc.Default.GetRequiredService<BuyCreditsDialogViewModel>();
        BuyCreditsDialog page = await UnoHost.Show(new BuyCreditsDialog(packs));
        await packs.LoadPacks();
        // The first pack in the credits catalogue is preselected after loading.
        Assert.Equal("100 credits", ((StoreProduct)page.Find<RadioButtons>().Single().SelectedItem).DisplayName);
        await packs.BuyPack();
        Assert.Equal("The purchase was not completed.", page.Find<InfoBar>().Single().Message);
    });

    [Fact]
    public Task StoreDialogs_ShowAnErrorForNoProductsOrAFailureAndASuccessOnlyWhenPaid() => UnoHost.Run(async () =>
    {
        BuyCreditsDialogViewModel packs = Ioc.Default.GetRequiredService<BuyCreditsDialogViewModel>();
        BuyCreditsDialog page = await UnoHost.Show(new BuyCreditsDialog(packs));
        List<StoreProduct> catalogue = Store.Catalogue[StoreProductKind.Credits];
        // Emptying the credits list makes LoadPacks report an error and hide the choices. The
        // original list is restored right after the load, so later loads see it again.
        Store.Catalogue[StoreProductKind.Credits] = [];
        await packs.LoadPacks();
        Store.Catalogue[StoreProductKind.Credits] = catalogue;
        Assert.Equal((InfoBarSeverity.Error, Visibility.Collapsed), (packs.StatusSeverity, page.Find<RadioButtons>().Single().Visibility));

        // Setting Failure makes the reply throw after its delay. The message shows the exception's
        // text after a fixed prefix.
        Store.Failure = new HttpRequestException("offline");
        await packs.LoadPacks();
        Store.Failure = null;
        Assert.Equal("The store could not be reached: offline", packs.StatusMessage);

        // Reloading selects a pack again before BuyPack. A Succeeded Answer then gives the success
        // message naming the pack's display name, and NotPurchased is restored for the other
        // tests.
        await packs.LoadPacks();
        Store.Answer = new StorePurchaseResult(StorePurchaseOutcome.Succeeded);
        await packs.BuyPack();
        Store.Answer = new StorePurchaseResult(StorePurchaseOutcome.NotPurchased);
        Assert.Equal((InfoBarSeverity.Success, "Thank you! 100 credits is yours."), (packs.StatusSeverity, packs.StatusMessage));
    });

    [Fact]
    public Task StoreLinks_OpenTheirPagesWithTheSystemLauncher() => UnoHost.Run(async () =>
    {
        // A stand-in xdg-open, which the launcher runs, records each address it is given.
        string bin = Directory.CreateTempSubdirectory().FullName;
        string opened = Path.Combine(bin, "opened");
        // The script appends its first argument to the opened file, one address per line. Putting
        // its folder first on PATH makes it be found before any other xdg-open.
        File.WriteAllText(Path.Combine(bin, "xdg-open"), $"#!/bin/sh\necho \"$1\" >> '{opened}'\n");
        // Without the execute bit the shell could not run the script.
        File.SetUnixFileMode(Path.Combine(bin, "xdg-open"), UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
        string path = Environment.GetEnvironmentVariable("PATH")!;
        Environment.SetEnvironmentVariable("PATH", bin + ":" + path);

        BetaEnrollmentDialog beta = await UnoHost.Show(new BetaEnrollmentDialog(Ioc.Default.GetRequiredService<BetaEnrollmentDialogViewModel>()));
        beta.Click("BetaEnrollmentGettingStartedButton");
        SubscribeDialog subscribe = await UnoHost.Show(new SubscribeDialog(Ioc.Default.GetRequiredService<SubscribeDialogViewModel>()));
        subscribe.Click("SubscribeTermsOfUseButton");
        subscribe.Click("SubscribePrivacyPolicyButton");
        // The launches finish in the background, so this waits up to about two seconds for all
        // three lines.
        for (int wait = 0; wait < 50 && (!File.Exists(opened) || File.ReadAllLines(opened).Length < 3); wait++)
        {
            await Task.Delay(40);
        }
        // PATH is set back before asserting, so a failed assertion does not leave the script first
        // on PATH for later tests.
        Environment.SetEnvironmentVariable("PATH", path);
        // The lines are sorted because the three launches can finish in any order.
        Assert.Equal(["https://writersguide.example/collaborator/getting-started/", "https://writersguide.example/privacy/", "https://writersguide.example/terms/"],
            File.ReadAllLines(opened).Order());
    });
}
