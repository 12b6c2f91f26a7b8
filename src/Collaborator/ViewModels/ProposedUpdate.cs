namespace StoryCADLib.Collaborator.ViewModels;

/// <summary>
/// A value the collaborator proposes for one of the element's text fields (Key names the field).
/// </summary>
public record ProposedUpdate(string Key, string DisplayName, string KindCaption, string Value, string Craft)
{
    public string ProposedDisplay => Value;
}
