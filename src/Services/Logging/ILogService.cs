/*
 * The logging contract; LogService implements it by writing each line to the console.
 */
namespace StoryCADLib.Services.Logging;

public interface ILogService
{
    void Log(LogLevel level, string message);
}
