using StoryCADLib.Collaborator.ViewModels;
using Windows.Graphics;
using Microsoft.UI;
using Microsoft.UI.Input;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Windows.ApplicationModel.DataTransfer;
using Windows.Storage;
using Windows.Storage.Pickers;
using Windows.Storage.Streams;
using WinRT.Interop;
using Size = System.Drawing.Size;

namespace StoryCADLib.Collaborator.Views
{
    public sealed partial class GraphEditorPage : Page
    {
    }
}
