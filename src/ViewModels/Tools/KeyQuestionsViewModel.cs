using CommunityToolkit.Mvvm.ComponentModel;
using StoryCADLib.DAL;

namespace StoryCADLib.ViewModels.Tools;

/// <summary>
/// Steps through the key questions of one story element type.
/// </summary>
public partial class KeyQuestionsViewModel : ObservableObject
{
    private int _index;

    public List<string> KeyQuestionElements { get; } = ToolsData.Instance.KeyQuestions.Keys.ToList();

    [ObservableProperty] private string _storyElementName;
    [ObservableProperty] private string _topic;
    [ObservableProperty] private string _question;

    // A newly chosen element type starts at its first question.
    partial void OnStoryElementNameChanged(string value)
    {
        _index = 0;
        ShowQuestion();
    }

    // Both ends wrap around: Next after the last question shows the first, Previous before the
    // first shows the last.
    public void NextQuestion() => Step(1);

    public void PreviousQuestion() => Step(-1);

    private void Step(int by)
    {
        // The buttons work before a type is chosen; there is nothing to step through yet.
        if (StoryElementName is null) { return; }
        _index = (_index + by + Questions.Count) % Questions.Count;
        ShowQuestion();
    }

    private List<KeyQuestion> Questions => ToolsData.Instance.KeyQuestions[StoryElementName];

    private void ShowQuestion()
    {
        Topic = Questions[_index].Topic;
        Question = Questions[_index].Question;
    }
}
