/*
 * Exercises the file-open menu and the help page against preferences kept in the host's temporary
 * folder. ShowMenu replaces the shared preference model before a page is shown, so the menu lists
 * the recent files and backup folder given to it. WrittenPreferences re-reads the preferences file
 * until a condition on its contents holds, because a checkbox change reaches the file after the
 * property changes. The tests cover ordering recents and backups, switching tabs, a missing backup
 * folder, and reading preferences from an absent or broken file.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Automation.Provider;
using Microsoft.UI.Xaml.Controls;
using StoryCADLib.DAL;
using StoryCADLib.Models;
using StoryCADLib.Services;
using StoryCADLib.Services.Dialogs;
using StoryCADLib.ViewModels;

namespace StoryCADLib.Tests;

[Collection("Uno")]
public class FileMenuTests
{
    /// <summary>
    /// Every test reads this one view model, so each must call ShowMenu first for the lists to
    /// reflect its own preferences.
    /// </summary>
    private static readonly FileOpenVM Menu = Ioc.Default.GetRequiredService<FileOpenVM>();
    private static readonly string PreferencesFile = Path.Combine(UnoHost.Folder, "preferences", "Preferences.json");

    private static Task<FileOpenMenuPage> ShowMenu(string backupDirectory, params string[] recentFiles)
    {
        Ioc.Default.GetRequiredService<PreferenceService>().Model = new PreferencesModel { RecentFiles = [.. recentFiles], BackupDirectory = backupDirectory };
        return UnoHost.Show(new FileOpenMenuPage());
    }

    private static async Task<PreferencesModel> WrittenPreferences(Func<PreferencesModel, bool> written)
    {
        // Polls up to 50 times with 40 ms between tries, about two seconds, until the file exists
        // and its contents satisfy written. On timeout the last read is still returned, so the
        // caller's assertion reports the failure.
        for (int wait = 0; wait < 50 && !(File.Exists(PreferencesFile) && written(await new PreferencesIo().ReadPreferences())); wait++)
        {
            await Task.Delay(40);
        }
        return await new PreferencesIo().ReadPreferences();
    }

    [Fact]
    public Task FileOpenMenu_ListsExistingRecentsAndBackupsNewestFirst() => UnoHost.Run(async () =>
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        string recent = Path.Combine(folder, "Lighthouse.stbx");
        File.WriteAllText(recent, "");
        string backups = Path.Combine(folder, "backups");
        Directory.CreateDirectory(backups);
        // Plain.zip carries no time in its name and the fifth a malformed time: both are listed by their write time.
        // A dot in the story's name stays in the row.
        string[] names = ["Lighthouse as of 2026-12-01 14(h) 05.zip", "Harbor as of 2026-11-20 22(h) 15.zip", "Plain.zip", "Lighthouse as of 2026-12-03 09(h) 30.zip", "Harbor as of 2026-13-01 25(h) 05.zip", "Dr. Jekyll as of 2026-11-30 12(h) 00.zip"];
        foreach (string name in names)
        {
            File.WriteAllText(Path.Combine(backups, name), "");
        }
        // These two files are ordered by write time, so the set times place them between the named
        // backups. The malformed Harbor lands after Dr. Jekyll, and Plain.zip lands before the
        // oldest Harbor.
        File.SetLastWriteTime(Path.Combine(backups, "Plain.zip"), new DateTime(2026, 11, 25, 8, 0, 0));
        File.SetLastWriteTime(Path.Combine(backups, names[4]), new DateTime(2026, 11, 28, 10, 0, 0));

        // Gone.stbx is passed as a recent file but never created, so the Single below shows that a
        // missing recent is dropped.
        FileOpenMenuPage page = await ShowMenu(backups, recent, Path.Combine(folder, "Gone.stbx"));
        Assert.Equal(("Recent Stories", Visibility.Visible, Visibility.Collapsed), (Menu.TitleText, Menu.RecentsTabContentVisibility, Menu.BackupTabContentVisibility));
        Assert.Equal(["Lighthouse", $"Last edited: {File.GetLastWriteTime(recent)}"], Menu.RecentsUI.Single().Texts());
        // Rows are ordered newest first across all stories, not grouped by name. Each row shows
        // the story name without the time part or the .zip extension, followed by the parsed time.
        Assert.Equal(
            [$"Lighthouse at {new DateTime(2026, 12, 3, 9, 30, 0)}", $"Lighthouse at {new DateTime(2026, 12, 1, 14, 5, 0)}", $"Dr. Jekyll at {new DateTime(2026, 11, 30, 12, 0, 0)}",
                $"Harbor at {new DateTime(2026, 11, 28, 10, 0, 0)}",
                $"Plain at {new DateTime(2026, 11, 25, 8, 0, 0)}", $"Harbor at {new DateTime(2026, 11, 20, 22, 15, 0)}"],
            Menu.BackupUI.Select(row => row.Texts().Single()));

        // The flag is written after the change, so the read polls until ShowFilePickerOnStartup
        // turns false.
        page.Find<CheckBox>().Single().IsChecked = false;
        Assert.False((await WrittenPreferences(written => !written.ShowFilePickerOnStartup)).ShowFilePickerOnStartup);
    });

    [Fact]
    public Task FileOpenMenu_EachTabShowsItsOwnContentAndOpenFileKeepsTheTab() => UnoHost.Run(async () =>
    {
        FileOpenMenuPage page = await ShowMenu(string.Empty);
        // As a user's click on the pane's item does; the view's SelectedItem binding hands it to the menu.
        void Select(string automationId) =>
            ((ISelectionItemProvider)FrameworkElementAutomationPeer.CreatePeerForElement(page.ById<NavigationViewItem>(automationId))).Select();
        // Selecting an item goes through its automation peer, so the view's SelectedItem binding
        // updates the menu as a click would.
        Select("SampleOutlinesNavItem");
        Assert.Equal(("Sample Stories", true), (Menu.TitleText, Menu.ShowWarning));
        Assert.Equal([Visibility.Collapsed, Visibility.Visible, Visibility.Collapsed, Visibility.Collapsed],
            [Menu.RecentsTabContentVisibility, Menu.SamplesTabContentVisibility, Menu.NewTabContentVisibility, Menu.BackupTabContentVisibility]);
        Select("CreateNewOutlineNavItem");
        Assert.Equal(("Create a New Story", false, Visibility.Visible), (Menu.TitleText, Menu.ShowWarning, Menu.NewTabContentVisibility));
        // No file picker can open here (no desktop portal), so nothing changes.
        Select("OpenFromFileNavItem");
        // CurrentTab's Tag shows that the New tab chosen before is still current.
        Assert.Equal(("New", Visibility.Visible), (Menu.CurrentTab.Tag, Menu.NewTabContentVisibility));
    });

    [Fact]
    public Task FileOpenMenu_AnUnsetOrMissingBackupFolderListsNoBackups() => UnoHost.Run(async () =>
    {
        await ShowMenu(string.Empty);
        Assert.Empty(Menu.BackupUI);
        string missing = Path.Combine(UnoHost.Folder, "no backups yet");
        // An empty string means no folder is set. A path that does not exist is created rather
        // than failing, and still lists nothing.
        await ShowMenu(missing);
        Assert.Empty(Menu.BackupUI);
        Assert.True(Directory.Exists(missing));
    });

    /// <summary>
    /// This test needs no UI thread, since it only reads the preferences file.
    /// </summary>
    [Fact]
    public async Task ReadPreferences_GivesTheDefaultsWithoutAReadableFile()
    {
        File.Delete(PreferencesFile);
        // With no file, ShowStartupDialog reads as its default of true.
        Assert.True((await new PreferencesIo().ReadPreferences()).ShowStartupDialog);
        // The folder may not exist yet if no test has written preferences, so it is created before
        // the broken file goes in.
        Directory.CreateDirectory(Path.GetDirectoryName(PreferencesFile)!);
        File.WriteAllText(PreferencesFile, "{ not json");
        // Unparsable JSON gives the defaults, with an empty RecentFiles, instead of the read
        // throwing.
        Assert.Empty((await new PreferencesIo().ReadPreferences()).RecentFiles);
    }

    [Fact]
    public Task HelpPage_DontShowAgainIsWrittenToThePreferences() => UnoHost.Run(async () =>
    {
        HelpPage page = await UnoHost.Show(new HelpPage());
        Assert.Equal(page.ViewModel.TutorialUri, page.ById<HyperlinkButton>("HelpTutorialButton").NavigateUri);
        // Toggling through the automation peer flips IsChecked as a click does. The second toggle
        // checks that the write works in both directions.
        ToggleButtonAutomationPeer box = new(page.Find<CheckBox>().Single());
        box.Toggle();
        Assert.False((await WrittenPreferences(written => !written.ShowStartupDialog)).ShowStartupDialog);
        box.Toggle();
        Assert.True((await WrittenPreferences(written => written.ShowStartupDialog)).ShowStartupDialog);
    });
}
