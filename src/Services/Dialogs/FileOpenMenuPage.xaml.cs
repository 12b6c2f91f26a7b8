namespace StoryCADLib.Services.Dialogs;

using System.IO;
using System.Linq;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using StoryCADLib.ViewModels;
using CommunityToolkit.Mvvm.DependencyInjection;
using StoryCADLib.Services.Logging;

/// <summary>
/// A class to handle the file open menu.
/// </summary>
public sealed partial class FileOpenMenuPage : Page
{
    /// <summary>
    /// Maximum number of backups to turn into ListViewItems.  The list shows the newest
    /// backups up to this cap.
    /// </summary>
    private const int MaxBackupsListed = 100;

    /// <summary>
    /// The VM enabling page/VM communications.
    /// </summary>
    public FileOpenVM FileOpenVM = Ioc.Default.GetRequiredService<FileOpenVM>();

    /// <summary>
    /// Initializes a new instance of the <see cref="FileOpenMenuPage"/> class.
    /// Constructor for a newly created file menu.
    /// </summary>
    public FileOpenMenuPage()
    {
        // Timed from the start so the log line at the end reports the whole build of both lists.
        System.Diagnostics.Stopwatch buildWatch = System.Diagnostics.Stopwatch.StartNew();
        this.InitializeComponent();
        // Every tab's content starts hidden; nothing here makes one visible.
        FileOpenVM.RecentsTabContentVisibility = Visibility.Collapsed;
        FileOpenVM.SamplesTabContentVisibility = Visibility.Collapsed;
        FileOpenVM.BackupTabContentVisibility = Visibility.Collapsed;
        FileOpenVM.NewTabContentVisibility = Visibility.Collapsed;
        FileOpenVM.OutlineName = string.Empty;
        // The Tag must match the Tag of a NavigationViewItem in the XAML ("Recent"), since the
        // view binds SelectedItem to CurrentTab two-way.
        FileOpenVM.CurrentTab = new() {Tag = "Recent"};
        PreferenceService rootPreferenceService =
            Ioc.Default.GetRequiredService<PreferenceService>();
        // Only list recent files that still exist.
        FileOpenVM.RecentsUI.Clear();
        // Entries may be null, blank or point at files deleted since they were recorded; those are
        // skipped rather than shown.
        foreach (string? file in rootPreferenceService.Model.RecentFiles)
        {
            if (!string.IsNullOrWhiteSpace(file) && File.Exists(file))
            {
                StackPanel row = new()
                {
                    Orientation = Orientation.Vertical,
                    // Cap the row width to this frame so the TextTrimming ellipsis appears if the
                    // file name is too long to fit the window. The Max prevents very narrow
                    // windows from forcing a 0-width row.
                    MaxWidth = Math.Max(320d, (this.XamlRoot?.Size.Width ?? 1000d) - 64d),
                };
                // The row shows only the file name, so the full path goes in the tooltip to tell
                // apart same-named outlines in different folders.
                ToolTipService.SetToolTip(row, file);

                TextBlock filenameText = new()
                {
                    Text = Path.GetFileNameWithoutExtension(file),
                    FontSize = 20d,
                    TextWrapping = TextWrapping.Wrap,
                    TextTrimming = TextTrimming.CharacterEllipsis,
                };
                row.Children.Add(filenameText);

                TextBlock lastedittimeText = new()
                {
                    Text = $"Last edited: {File.GetLastWriteTime(file)}",
                    FontSize = 12d,
                    TextWrapping = TextWrapping.NoWrap,
                    TextTrimming = TextTrimming.CharacterEllipsis,
                    VerticalAlignment = VerticalAlignment.Center,
                };
                row.Children.Add(lastedittimeText);

                FileOpenVM.RecentsUI.Add(row);
            }
        }
        // One directory enumeration gives both the total backup count and the listed backups.
        string backupDirectory =
            Ioc.Default.GetRequiredService<PreferenceService>().Model.BackupDirectory;
        // Starts empty so the backup loop and the final log still work when the directory is unset
        // or access fails below.
        FileOpenVM.BackupPaths = [];
        int totalBackupCount = 0;
        if (!string.IsNullOrWhiteSpace(backupDirectory))
        {
            try
            {
                if (!Directory.Exists(backupDirectory))
                {
                    // Creating the folder first lets GetFiles return an empty list on a first run
                    // instead of throwing.
                    Directory.CreateDirectory(backupDirectory);
                }

                string[] allBackups = Directory.GetFiles(backupDirectory);
                // Counted before the cap so the log can report listed versus total, e.g. 250
                // backups gives "100 of 250".
                totalBackupCount = allBackups.Length;
                FileOpenVM.BackupPaths = FileOpenVM.OrderBackupsNewestFirst(allBackups).Take(MaxBackupsListed).ToArray();
            }
            catch (UnauthorizedAccessException)
            {
                Ioc.Default.GetRequiredService<ILogService>().Log(LogLevel.Warn,
                    $"Sandbox denied access to backup directory '{backupDirectory}'. Backups tab will be empty.");
            }
            catch (IOException ex)
            {
                Ioc.Default.GetRequiredService<ILogService>().Log(LogLevel.Warn,
                    $"Cannot access backup directory '{backupDirectory}': {ex.Message}");
            }
        }
        // Build UI items from the ordered backup paths (newest first).
        FileOpenVM.BackupUI.Clear();
        // Indexes here follow BackupPaths order, so SelectedBackupIndex maps straight back into
        // BackupPaths.
        foreach (string backup in FileOpenVM.BackupPaths)
        {
            // Prefer the filename's embedded timestamp ("... as of yyyy-MM-dd HH(h) mm"); fall back
            // to the file's write time when the name carries none.
            DateTime displayTime = FileOpenVM.ParseBackupTimestamp(backup) ?? File.GetLastWriteTime(backup);
            StackPanel row = new()
            {
                Orientation = Orientation.Vertical,
                MaxWidth = Math.Max(320d, (this.XamlRoot?.Size.Width ?? 1000d) - 64d),
            };
            ToolTipService.SetToolTip(row, backup);

            TextBlock filenameText = new()
            {
                Text = $"{Path.GetFileNameWithoutExtension(backup).Split(" as of ")[0]} at {displayTime}",
                FontSize = 16d,
                TextWrapping = TextWrapping.Wrap,
                TextTrimming = TextTrimming.CharacterEllipsis,
            };
            row.Children.Add(filenameText);
            FileOpenVM.BackupUI.Add(row);
        }
        ILogService fileOpenLog = Ioc.Default.GetRequiredService<ILogService>();
        // Reports listed recents, listed and total backups, and build time in milliseconds.
        fileOpenLog.Log(LogLevel.Info,
            $"File menu: {FileOpenVM.RecentsUI.Count} recents, {FileOpenVM.BackupPaths.Length} of {totalBackupCount} backups listed in {buildWatch.ElapsedMilliseconds} ms");
    }
}
