namespace StoryCADLib.Services.Logging;

/// <summary>
/// Writes each line, with its level, to the console.
/// </summary>
public class LogService : ILogService
{
    public void Log(LogLevel level, string message) => Console.WriteLine($"{DateTime.Now:HH:mm:ss} {level}: {message}");
}
