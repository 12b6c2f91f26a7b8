using System.Collections.ObjectModel;
using System.Globalization;
using System.Text.RegularExpressions;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.DependencyInjection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using StoryCADLib.DAL;
using StoryCADLib.Services;
using StoryCADLib.Services.Logging;
using Windows.Storage;
using Windows.Storage.Pickers;

namespace StoryCADLib.ViewModels;

/// <summary>
/// The file open menu's state. The chosen entry (a selected index, the new outline's name and
/// folder, or OpenFilePath) stays here for the host to act on.
/// </summary>
public partial class FileOpenVM : ObservableObject
{
    // Backup names end like "Name as of 2026-12-01 14(h) 05.zip".
    private static readonly Regex BackupTime = new(@" as of (\d{4}-\d{2}-\d{2} \d{2})\(h\) (\d{2})(\.[^.]*)?$");

    private NavigationViewItem _currentTab;

    /// <summary>
    /// The tab whose Tag ("Recent", "Sample", "New" or "Backup") picks the content and title
    /// shown. "OpenFile" opens a file picker instead and leaves the tab as it was.
    /// </summary>
    public NavigationViewItem CurrentTab
    {
        get => _currentTab;
        set
        {
            if (value?.Tag is not string tag) { return; }
            if (tag == "OpenFile")
            {
                _ = OpenFile();
                OnPropertyChanged();
                return;
            }
            SetProperty(ref _currentTab, value);
            RecentsTabContentVisibility = tag == "Recent" ? Visibility.Visible : Visibility.Collapsed;
            SamplesTabContentVisibility = tag == "Sample" ? Visibility.Visible : Visibility.Collapsed;
            NewTabContentVisibility = tag == "New" ? Visibility.Visible : Visibility.Collapsed;
            BackupTabContentVisibility = tag == "Backup" ? Visibility.Visible : Visibility.Collapsed;
            TitleText = tag switch
            {
                "Recent" => "Recent Stories",
                "Sample" => "Sample Stories",
                "New" => "Create a New Story",
                _ => "Backups"
            };
            // Opening a sample or a backup can lose work, so those tabs say how.
            WarningText = tag switch
            {
                "Sample" => "Changes to a sample are lost unless you save it under a new name.",
                "Backup" => "A backup holds the outline as it was then; save it under a new name to keep both.",
                _ => string.Empty
            };
            ShowWarning = WarningText.Length > 0;
        }
    }

    [ObservableProperty] private string _titleText;
    [ObservableProperty] private bool _showWarning;
    [ObservableProperty] private string _warningText;
    [ObservableProperty] private Visibility _recentsTabContentVisibility;
    [ObservableProperty] private Visibility _samplesTabContentVisibility;
    [ObservableProperty] private Visibility _newTabContentVisibility;
    [ObservableProperty] private Visibility _backupTabContentVisibility;
    [ObservableProperty] private int _selectedRecentIndex = -1;
    [ObservableProperty] private int _selectedBackupIndex = -1;
    [ObservableProperty] private int _selectedTemplateIndex;
    [ObservableProperty] private int _selectedSampleIndex = -1;
    [ObservableProperty] private string _outlineFolder;
    [ObservableProperty] private string _outlineName;
    [ObservableProperty] private string _openFilePath;

    public ObservableCollection<UIElement> RecentsUI { get; } = [];

    public ObservableCollection<UIElement> BackupUI { get; } = [];

    public string[] BackupPaths { get; set; } = [];

    public List<string> ProjectTemplateNames { get; } = ["Blank Outline", "Overview and Story Problem", "Folders", "External and Internal Problems"];

    public List<string> SampleNames { get; } = ["A Christmas Carol", "Pride and Prejudice", "The Time Machine"];

    /// <summary>
    /// Kept in the preferences, which are written on each change.
    /// </summary>
    public bool ShowFilePickerOnStartup
    {
        get => Ioc.Default.GetRequiredService<PreferenceService>().Model.ShowFilePickerOnStartup;
        set
        {
            PreferenceService preferences = Ioc.Default.GetRequiredService<PreferenceService>();
            preferences.Model.ShowFilePickerOnStartup = value;
            _ = new PreferencesIo().WritePreferences(preferences.Model);
        }
    }

    public async void Browse_Click()
    {
        FolderPicker picker = new();
        picker.FileTypeFilter.Add("*");
        OutlineFolder = await PickPath(() => picker.PickSingleFolderAsync().AsTask()) ?? OutlineFolder;
    }

    private async Task OpenFile()
    {
        FileOpenPicker picker = new();
        picker.FileTypeFilter.Add(".stbx");
        OpenFilePath = await PickPath(() => picker.PickSingleFileAsync().AsTask()) ?? OpenFilePath;
    }

    // A picker that can't open or is cancelled gives null, so nothing changes.
    private static async Task<string> PickPath<T>(Func<Task<T>> pick) where T : IStorageItem
    {
        try
        {
            return (await pick())?.Path;
        }
        catch (Exception e)
        {
            Ioc.Default.GetRequiredService<ILogService>().Log(LogLevel.Warn, $"Picker failed: {e.Message}");
            return null;
        }
    }

    /// <summary>
    /// The time in a backup's name, or null when the name carries none (or a malformed one).
    /// </summary>
    public static DateTime? ParseBackupTimestamp(string path)
    {
        Match match = BackupTime.Match(Path.GetFileName(path));
        return match.Success && DateTime.TryParseExact($"{match.Groups[1].Value}:{match.Groups[2].Value}",
            "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime time)
            ? time
            : null;
    }

    /// <summary>
    /// Newest first by the time in the name, else by the file's write time.
    /// </summary>
    public static IEnumerable<string> OrderBackupsNewestFirst(IEnumerable<string> paths) =>
        paths.OrderByDescending(path => ParseBackupTimestamp(path) ?? File.GetLastWriteTime(path));
}
