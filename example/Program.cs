using Uno.UI.Hosting;

namespace StoryCADLib.Example;

public static class Program
{
    // The first argument, when given, names the page to open first, e.g. "KeyQuestions".
    public static void Main(string[] args) =>
        UnoPlatformHostBuilder.Create().App(() => new App(args.FirstOrDefault())).UseX11().Build().Run();
}
