using CommunityToolkit.Mvvm.DependencyInjection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Automation.Provider;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Media;
using StoryCADLib.Models;
using StoryCADLib.Example;
using Uno.UI.Hosting;

namespace StoryCADLib.Tests;

[CollectionDefinition("Uno")]
public class UnoCollection : ICollectionFixture<UnoHost>;

/// <summary>
/// Starts the example's host once, on its own thread, with the preferences and feedback in a
/// temporary folder, and runs each test body on its UI thread.
/// </summary>
public sealed class UnoHost : IDisposable
{
    private readonly Thread _thread;

    public static string Folder { get; } = Directory.CreateTempSubdirectory("storycadlib-tests ").FullName;

    public UnoHost()
    {
        Environment.SetEnvironmentVariable("STORYCADLIB_PREFERENCES", Path.Combine(Folder, "preferences"));
        Environment.SetEnvironmentVariable("STORYCADLIB_FEEDBACK", Path.Combine(Folder, "feedback"));
        ManualResetEventSlim launched = new();
        App.Launched += launched.Set;
        _thread = new Thread(() => UnoPlatformHostBuilder.Create().App(() => new App(null)).UseX11().Build().Run());
        _thread.Start();
        if (!launched.Wait(TimeSpan.FromSeconds(60))) { throw new TimeoutException("The Uno host did not start."); }
    }

    public static Task Run(Func<Task> body)
    {
        TaskCompletionSource done = new();
        App.Dispatcher.TryEnqueue(async () =>
        {
            try { await body(); done.SetResult(); }
            catch (Exception e) { done.SetException(e); }
        });
        return done.Task;
    }

    /// <summary>
    /// Puts the page in the window and waits until it has loaded.
    /// </summary>
    public static async Task<T> Show<T>(T page) where T : FrameworkElement
    {
        TaskCompletionSource loaded = new();
        page.Loaded += (_, _) => loaded.TrySetResult();
        App.MainWindow.Content = page;
        await loaded.Task;
        return page;
    }

    /// <summary>
    /// Opens a fresh copy of the example's story.
    /// </summary>
    public static StoryModel NewStory()
    {
        StoryModel story = App.SampleStory();
        Ioc.Default.GetRequiredService<AppState>().CurrentDocument = new StoryDocument(story);
        return story;
    }

    public void Dispose()
    {
        App.Dispatcher.TryEnqueue(() => Application.Current.Exit());
        _thread.Join(TimeSpan.FromSeconds(20));
    }
}

public static class Tree
{
    /// <summary>
    /// The elements of type T under root, after a layout pass, in tree order.
    /// </summary>
    public static List<T> Find<T>(this DependencyObject root) where T : DependencyObject
    {
        (root as UIElement)?.UpdateLayout();
        List<T> found = [];
        for (int i = 0; i < VisualTreeHelper.GetChildrenCount(root); i++)
        {
            DependencyObject child = VisualTreeHelper.GetChild(root, i);
            if (child is T match) { found.Add(match); }
            found.AddRange(child.Find<T>());
        }
        return found;
    }

    public static List<string> Texts(this DependencyObject root) => root.Find<TextBlock>().Select(text => text.Text).ToList();

    /// <summary>
    /// Clicks the button with this automation id, as a user's click does.
    /// </summary>
    public static void Click(this DependencyObject root, string automationId) =>
        ((IInvokeProvider)FrameworkElementAutomationPeer.CreatePeerForElement(root.ById<ButtonBase>(automationId))).Invoke();

    public static T ById<T>(this DependencyObject root, string automationId) where T : UIElement =>
        root.Find<T>().Single(element => AutomationProperties.GetAutomationId(element) == automationId);
}
