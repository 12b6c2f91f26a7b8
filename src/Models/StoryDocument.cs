/*
 * Wraps the one StoryModel given at construction as the open document.
 */
namespace StoryCADLib.Models;

public class StoryDocument(StoryModel model)
{
    public StoryModel Model { get; } = model;
}
