/*
 * The severity logged with each line; failed pickers and failed link launches log at Warn.
 */
namespace StoryCADLib.Services.Logging;

public enum LogLevel
{
    Info,
    Warn
}
