/*
 * Provides a Window extension method whose body takes no action.
 */
namespace StoryCADLib;

using Microsoft.UI.Xaml;

/// <summary>
/// Hidden from editor completion lists but still callable.
/// </summary>
[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
public static class WindowExtensions
{
	public static void SetWindowIcon(this Window window)
	{
	}
}
