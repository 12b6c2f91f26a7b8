using StoryCADLib.Collaborator.ViewModels;
using StoryCADLib.Models;

namespace StoryCADLib.Collaborator;

/// <summary>
/// The AI collaborator: answers the writer's message about one story element, with the steps it
/// took and the field updates it proposes.
/// </summary>
public interface ICollaborator
{
    Task<CollaboratorReply> Ask(string message, StoryElement element);
}

public record CollaboratorReply(string Text, IReadOnlyList<string> Steps, IReadOnlyList<ProposedUpdate> Updates);
