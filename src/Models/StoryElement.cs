namespace StoryCADLib.Models;

public class StoryElement(string name, StoryItemType elementType)
{
    public Guid Uuid { get; } = Guid.NewGuid();

    public string Name { get; set; } = name;

    public StoryItemType ElementType { get; } = elementType;

    // The text fields that the collaborator reads and proposes values for.
    public string Description { get; set; } = string.Empty;

    public string Notes { get; set; } = string.Empty;
}
