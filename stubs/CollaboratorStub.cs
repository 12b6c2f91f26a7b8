// Stand-in for the AI collaborator service, which can't be had here and is not rebuilt. Its
// answer is computed from the message and the element: each part "Field: value" (parts are
// separated by ";" or new lines) whose field is one of the element's text fields proposes that value.
using System.Reflection;
using StoryCADLib.Collaborator;
using StoryCADLib.Collaborator.ViewModels;
using StoryCADLib.Models;

namespace StoryCADLib.Stubs;

public class CollaboratorStub : ICollaborator
{
    public Task<CollaboratorReply> Ask(string message, StoryElement element)
    {
        List<string> steps = [$"Read {message.Split(' ', '\n').Count(word => word.Length > 0)} words about {element.Name}"];
        List<ProposedUpdate> updates = [];
        foreach (string[] line in message.Split(';', '\n').Select(part => part.Split(':', 2)).Where(parts => parts.Length == 2))
        {
            PropertyInfo field = typeof(StoryElement).GetProperty(line[0].Trim(), BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance);
            if (field?.PropertyType != typeof(string) || !field.CanWrite) { continue; }
            string value = line[1].Trim();
            string craft = value.Split(' ').Length < 4 ? "A few words are a start; a sentence or two would give it depth." : null;
            string kind = string.IsNullOrEmpty((string)field.GetValue(element)) ? "New text" : "Replaces your text";
            updates.Add(new ProposedUpdate(field.Name, field.Name, kind, value, craft));
            steps.Add($"Proposed a {field.Name} of {value.Length} characters");
        }
        string text = updates.Count == 0
            ? $"Tell me more about {element.Name}; a part such as \"Description: ...; Notes: ...\" proposes those fields."
            : $"I propose {updates.Count} update(s) to {element.Name}. Review them on the right.";
        return Task.FromResult(new CollaboratorReply(text, steps, updates));
    }
}
