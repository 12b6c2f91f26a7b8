/*
 * Runs the library's pages and dialogs inside one window. OnLaunched registers the view models and
 * services in the Ioc container, loads the preferences and sets a sample story as the current
 * document, all before the window is built. A list on the left shows each entry of PageNames.
 * Clicking an entry, or naming a page at start-up, runs Open. Open either puts a page into the
 * right-hand ContentControl or passes a view to ShowDialog. ShowDialog reports whether the primary
 * button closed the dialog, and Open uses that result to go from the element picker to the
 * workflow page.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using StoryCADLib.Collaborator;
using StoryCADLib.Collaborator.ViewModels;
using StoryCADLib.Collaborator.Views;
using StoryCADLib.Controls;
using StoryCADLib.DAL;
using StoryCADLib.Models;
using StoryCADLib.Services;
using StoryCADLib.Services.Dialogs;
using StoryCADLib.Services.Dialogs.Tools;
using StoryCADLib.Services.Logging;
using StoryCADLib.Services.Store;
using StoryCADLib.Stubs;
using StoryCADLib.ViewModels;
using StoryCADLib.ViewModels.Store;
using StoryCADLib.ViewModels.SubViewModels;
using StoryCADLib.ViewModels.Tools;

namespace StoryCADLib.Example;

/// <summary>
/// The library's host: registers its view models and services, opens a story of its own, and
/// shows each page from a list, dialogs in a ContentDialog with the host's buttons.
/// </summary>
public class App(string firstPage) : Application
{
    /// <summary>
    /// These names fill the list and are the cases Open switches on. Every name here has a case; a
    /// name added without one does nothing when clicked, because the switch has no default.
    /// </summary>
    public static readonly string[] PageNames =
    [
        "Flaw", "Traits", "DramaticSituations", "KeyQuestions", "MasterPlots", "StockScenes", "NarrativeTool",
        "ElementPicker", "ElementPickerScene", "Feedback", "FileOpen", "Help", "Subscribe", "BuyCredits",
        "BetaEnrollment", "Workflow"
    ];

    /// <summary>
    /// Set in OnLaunched. ShowDialog takes the XamlRoot from this window's content, so no dialog
    /// can open before then.
    /// </summary>
    public static Window MainWindow { get; private set; }

    /// <summary>
    /// The UI thread's queue, captured in OnLaunched; null before launch.
    /// </summary>
    public static DispatcherQueue Dispatcher { get; private set; }

    /// <summary>
    /// Raised once the window is up, for a host (such as the tests) that waits for it.
    /// </summary>
    public static event Action Launched;

    /// <summary>
    /// The right-hand pane. Open replaces its Content for the pages shown inline (Flaw, Traits and
    /// the workflow page); dialogs leave it unchanged.
    /// </summary>
    private readonly ContentControl _host = new() { HorizontalContentAlignment = HorizontalAlignment.Stretch, VerticalContentAlignment = VerticalAlignment.Stretch };

    protected override async void OnLaunched(LaunchActivatedEventArgs args)
    {
        Resources.MergedDictionaries.Add(new XamlControlsResources());
        // Lifetimes matter here. Singletons such as ElementPickerVM keep their state between
        // openings, which is why Open resets the picker. The dialog view models registered as
        // transient come new from each GetRequiredService call.
        Ioc.Default.ConfigureServices(new ServiceCollection()
            .AddSingleton<AppState>().AddSingleton<PreferenceService>().AddSingleton<ILogService, LogService>()
            .AddSingleton<ShellViewModel>().AddSingleton<OutlineViewModel>().AddSingleton<FlawViewModel>()
            .AddSingleton<TraitsViewModel>().AddSingleton<DramaticSituationsViewModel>().AddSingleton<KeyQuestionsViewModel>()
            .AddSingleton<MasterPlotsViewModel>().AddSingleton<StockScenesViewModel>().AddSingleton<NarrativeToolVM>()
            .AddSingleton<ElementPickerVM>().AddSingleton<FeedbackViewModel>().AddSingleton<FileOpenVM>()
            .AddTransient<SubscribeDialogViewModel>().AddTransient<BuyCreditsDialogViewModel>()
            .AddTransient<BetaEnrollmentDialogViewModel>().AddTransient<WorkflowViewModel>()
            .AddSingleton<IStoreService, StoreStub>().AddSingleton<IFeedbackService, FeedbackServerStub>()
            .AddSingleton<ICollaborator, CollaboratorStub>()
            .BuildServiceProvider());
        // ReadPreferences falls back to defaults when the file is missing or unreadable, so
        // start-up continues either way.
        Ioc.Default.GetRequiredService<PreferenceService>().Model = await new PreferencesIo().ReadPreferences();
        // The current document lives in the singleton AppState, so every page reads the same
        // sample story.
        Ioc.Default.GetRequiredService<AppState>().CurrentDocument = new StoryDocument(SampleStory());

        ListView pageList = new() { ItemsSource = PageNames, Width = 200, IsItemClickEnabled = true };
        // The task is discarded, so an exception thrown inside Open is not observed here. Each
        // click builds a new page or dialog.
        pageList.ItemClick += (_, e) => _ = Open((string)e.ClickedItem);
        Grid.SetColumn(_host, 1);
        // Two columns: an Auto column for the 200-wide list, and the rest for _host, which was put
        // in column 1 above.
        Grid root = new() { ColumnDefinitions = { new() { Width = GridLength.Auto }, new() }, Children = { pageList, _host } };
        MainWindow = new Window { Title = "StoryCADLib example", Content = root };
        MainWindow.SetWindowIcon();
        // Room for the widest dialog (the narrative tool) with its message line.
        MainWindow.AppWindow.Resize(new Windows.Graphics.SizeInt32(1260, 880));
        MainWindow.Activate();
        Dispatcher = DispatcherQueue.GetForCurrentThread();
        // Waiting for Loaded ensures MainWindow.Content.XamlRoot exists when the first dialog
        // needs it. Launched is raised once the first page has started opening, not once it has
        // finished.
        root.Loaded += (_, _) =>
        {
            if (firstPage is not null) { _ = Open(firstPage); }
            Launched?.Invoke();
        };
    }

    /// <summary>
    /// A small story: problems, characters, settings, and scenes, one of them inside a section;
    /// the narrator view tells two of the scenes.
    /// </summary>
    public static StoryModel SampleStory()
    {
        StoryModel story = new("The Lighthouse Keeper");
        // ExplorerView[0] is the story's root node. AddElement places each new element under the
        // node it is given and returns the new node.
        StoryNodeItem root = story.ExplorerView[0];
        foreach ((string name, StoryItemType type) in new[]
                 {
                     ("Keep the light burning", StoryItemType.Problem), ("Find the lost ship", StoryItemType.Problem),
                     ("Mara", StoryItemType.Character), ("Tobias", StoryItemType.Character),
                     ("The lighthouse", StoryItemType.Setting), ("Harbor town", StoryItemType.Setting),
                     ("Storm warning", StoryItemType.Scene), ("The wreck", StoryItemType.Scene), ("Rescue at dawn", StoryItemType.Scene)
                 })
        {
            story.AddElement(new StoryElement(name, type), root);
        }
        // The section's returned node becomes the parent of the tenth scene, so that scene sits in
        // Act Two and not under root.
        StoryNodeItem actTwo = story.AddElement(new StoryElement("Act Two", StoryItemType.Section), root);
        story.AddElement(new StoryElement("The inquiry", StoryItemType.Scene), actTwo);
        // Only root's direct children are searched, so the inquiry scene inside Act Two cannot be
        // one of the two taken.
        foreach (StoryNodeItem scene in root.Children.Where(node => node.Element.ElementType == StoryItemType.Scene).Take(2))
        {
            // The new node itself is discarded. Passing the narrator view's root as parent places
            // the scene there, and the node shares its StoryElement with the explorer node.
            _ = new StoryNodeItem(scene.Element, story.NarratorView[0]);
        }
        return story;
    }

    private async Task Open(string name)
    {
        ElementPickerVM picker = Ioc.Default.GetRequiredService<ElementPickerVM>();
        switch (name)
        {
            case "Flaw": _host.Content = new Flaw(); break;
            case "Traits": _host.Content = new Traits(); break;
            case "DramaticSituations": await ShowDialog(new DramaticSituationsDialog(), "Dramatic Situations"); break;
            case "KeyQuestions": await ShowDialog(new KeyQuestionsDialog(), "Key Questions"); break;
            case "MasterPlots": await ShowDialog(new MasterPlotsDialog(), "Master Plots"); break;
            case "StockScenes": await ShowDialog(new StockScenesDialog(), "Stock Scenes"); break;
            case "NarrativeTool": await ShowDialog(new NarrativeTool(), "Narrative Editor"); break;
            case "ElementPicker" or "ElementPickerScene" or "Workflow":
                // Only ElementPickerScene limits the picker to scenes. ElementPicker and Workflow
                // clear any limit a previous scene pick left.
                picker.ForcedType = name == "ElementPickerScene" ? StoryItemType.Scene : null;
                // The view model is shared: an earlier dialog's type and element must not stand for this one's.
                picker.SelectedType = null;
                picker.SelectedElement = null;
                // The action always returns true, so OK closes the dialog. The workflow page opens
                // only when OK was pressed, the entry was Workflow and an element was chosen;
                // otherwise _host is unchanged.
                if (await ShowDialog(new ElementPicker(), "Choose an element", "OK", () => Task.FromResult(true))
                    && name == "Workflow" && picker.SelectedElement is not null)
                {
                    WorkflowPage workflow = new();
                    workflow.ViewModel.Element = picker.SelectedElement;
                    _host.Content = workflow;
                }
                break;
            case "Feedback":
                // SendFeedback's result decides whether the dialog closes; false keeps it open.
                await ShowDialog(new FeedbackDialog(), "Send feedback", "Send", Ioc.Default.GetRequiredService<FeedbackViewModel>().SendFeedback);
                break;
            case "FileOpen": await ShowDialog(new FileOpenMenuPage(), "Open a story", "Open", () => Task.FromResult(true)); break;
            case "Help": await ShowDialog(new HelpPage(), "Help"); break;
            case "Subscribe":
                SubscribeDialogViewModel plans = Ioc.Default.GetRequiredService<SubscribeDialogViewModel>();
                // The plans load without being awaited, so the dialog can show before they arrive.
                // The action returns false, so pressing Subscribe never closes the dialog; only
                // Cancel does.
                _ = plans.LoadPlans();
                await ShowDialog(new SubscribeDialog(plans), "Subscribe to Collaborator", "Subscribe", async () => { await plans.Subscribe(); return false; });
                break;
            case "BuyCredits":
                BuyCreditsDialogViewModel packs = Ioc.Default.GetRequiredService<BuyCreditsDialogViewModel>();
                _ = packs.LoadPacks();
                // Same pattern as Subscribe: packs load in the background, and Buy leaves the
                // dialog open.
                await ShowDialog(new BuyCreditsDialog(packs), "Buy credits", "Buy", async () => { await packs.BuyPack(); return false; });
                break;
            case "BetaEnrollment":
                // "Not now" replaces the default Cancel text; Join closes the dialog and returns
                // true.
                await ShowDialog(new BetaEnrollmentDialog(Ioc.Default.GetRequiredService<BetaEnrollmentDialogViewModel>()),
                    "Join the Collaborator beta", "Join", () => Task.FromResult(true), "Not now");
                break;
        }
    }

    // The primary button, when given, runs its action; the dialog stays open while that gives
    // false, so an error or a purchase's status can show.
    private static async Task<bool> ShowDialog(UIElement page, string title, string primaryText = null,
        Func<Task<bool>> primary = null, string closeText = null)
    {
        // The close text defaults to Close when there is no action and Cancel when there is one. A
        // null primaryText shows no primary button, so the handler below runs only when primary is
        // set.
        ContentDialog dialog = new()
        {
            XamlRoot = MainWindow.Content.XamlRoot, Title = title, Content = page,
            PrimaryButtonText = primaryText, CloseButtonText = closeText ?? (primary is null ? "Close" : "Cancel")
        };
        // Raises the dialog's width cap to 1100, which fits inside the 1260-wide window set in
        // OnLaunched.
        dialog.Resources["ContentDialogMaxWidth"] = 1100d;
        dialog.PrimaryButtonClick += async (_, e) =>
        {
            // The deferral holds the dialog while the action runs. Setting Cancel to true when the
            // action gives false keeps the dialog open, so Cancel must be set before Complete.
            ContentDialogButtonClickDeferral deferral = e.GetDeferral();
            e.Cancel = !await primary!();
            deferral.Complete();
        };
        // True only when the dialog closed through the primary button.
        return await dialog.ShowAsync() == ContentDialogResult.Primary;
    }
}
