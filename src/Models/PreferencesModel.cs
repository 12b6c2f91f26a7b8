/*
 * Holds the user's preferences; the recent files list and backup folder start empty, and both
 * startup flags start true.
 */
namespace StoryCADLib.Models;

public class PreferencesModel
{
    public List<string> RecentFiles { get; set; } = [];

    public string BackupDirectory { get; set; } = string.Empty;

    public bool ShowStartupDialog { get; set; } = true;

    public bool ShowFilePickerOnStartup { get; set; } = true;
}
