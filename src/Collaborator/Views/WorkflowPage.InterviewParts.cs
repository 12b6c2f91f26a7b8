/*
 * Builds the interview area of the workflow page in code. Each Configure method takes a control
 * built elsewhere and binds its state to a property under the page's ViewModel. It looks up styles
 * and templates by key and sets automation ids. The input box and progress bar are also stored on
 * the page so other page code can reach them.
 */
using System.Windows.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Uno.UI.DataBinding;

namespace StoryCADLib.Collaborator.Views;

public sealed partial class WorkflowPage : Page
{
    private sealed partial class InterviewParts
    {
        /// <summary>
        /// The command is set only when the page supplies one. Whether or not it does, the enabled
        /// state still follows HasPendingUpdates, and a style key found in neither resource
        /// dictionary leaves Style null.
        /// </summary>
        internal void ConfigureAcceptAllButton(Button button)
        {
            if (TryGetAcceptAllCommand(Page, out var command))
            {
                button.Command = command as ICommand;
            }
            button.SetBinding(Control.IsEnabledProperty, ViewModelBinding("HasPendingUpdates", BindingMode.OneWay));
            button.Style = FindResource("AccentButtonStyle") as Style;
            AutomationProperties.SetAutomationId(button, "WorkflowAcceptAllButton");
            AutomationProperties.SetName(button, "Accept All");
        }

        /// <summary>
        /// The button is enabled from CanPressSave rather than from the command, so the view model
        /// controls when saving is allowed.
        /// </summary>
        internal void ConfigureSaveInterviewButton(Button button)
        {
            if (TryGetSaveInterviewCommand(Page, out var command))
            {
                button.Command = command as ICommand;
            }
            button.SetBinding(Control.IsEnabledProperty, ViewModelBinding("CanPressSave", BindingMode.OneWay));
            AutomationProperties.SetAutomationId(button, "SaveInterviewButton");
        }

        internal void ConfigureInterviewControls(StackPanel panel)
        {
            panel.SetBinding(UIElement.VisibilityProperty, ViewModelBinding("InterviewControlsVisibility", BindingMode.OneWay));
        }

        internal void ConfigureConversationList(ListView list)
        {
            // The list takes row 0 of its parent grid and the input box takes row 1, so the
            // conversation sits above the message field.
            Grid.SetRow(list, 0);
            list.SetBinding(ItemsControl.ItemsSourceProperty, ViewModelBinding("ConversationList", BindingMode.OneWay));
            list.ItemTemplateSelector = FindResource("ChatTemplateSelector") as DataTemplateSelector;
            AutomationProperties.SetAutomationId(list, "WorkflowConversationList");
        }

        internal void ConfigureInputTextBox(AutoSuggestBox inputBox)
        {
            inputBox.Name = "InputTextBox";
            // The input box is stored on the page as well as named, so page code can reach it
            // directly without a name lookup.
            Page.InputTextBox = inputBox;
            Grid.SetRow(inputBox, 1);
            inputBox.SetBinding(Control.IsEnabledProperty, ViewModelBinding("CanSend", BindingMode.OneWay));
            inputBox.SetBinding(AutoSuggestBox.PlaceholderTextProperty, ViewModelBinding("ChatPlaceholder", BindingMode.OneWay));
            // TwoWay makes typed text flow back into InputText, and a change to InputText from the
            // view model replaces what the box shows.
            inputBox.SetBinding(AutoSuggestBox.TextProperty, ViewModelBinding("InputText", BindingMode.TwoWay));
            // The handlers get a weak reference to the page rather than a strong one, so the input
            // box's events do not keep the page alive.
            var querySubmittedHandler = new InputBoxHandlers.QuerySubmittedHandler(((IWeakReferenceProvider)Page).WeakReference);
            inputBox.QuerySubmitted += querySubmittedHandler.Invoke;
            var loadedHandler = new InputBoxHandlers.LoadedHandler(((IWeakReferenceProvider)Page).WeakReference);
            inputBox.Loaded += loadedHandler.Invoke;
            AutomationProperties.SetAutomationId(inputBox, "InputSearchBox");
            AutomationProperties.SetName(inputBox, "Message");
        }

        internal void ConfigureResponseProgressBar(ProgressBar progressBar)
        {
            progressBar.Name = "ResponseProgressBar";
            Page.ResponseProgressBar = progressBar;
            Grid.SetColumn(progressBar, 0);
            Grid.SetColumnSpan(progressBar, 2);
            // TwoWay means a Visibility value set directly on the bar is written back to
            // ProgressVisibility.
            progressBar.SetBinding(UIElement.VisibilityProperty, ViewModelBinding("ProgressVisibility", BindingMode.TwoWay));
        }

        /// <summary>
        /// For example, "CanSend" becomes the path "ViewModel.CanSend", which is resolved against
        /// the page rather than against the control's DataContext.
        /// </summary>
        private Binding ViewModelBinding(string property, BindingMode mode) =>
            new Binding { Source = Page, Path = new PropertyPath("ViewModel." + property), Mode = mode };

        /// <summary>
        /// Keys are looked up on the page first, so a page resource shadows an application resource
        /// with the same key. It returns null when neither dictionary has the key.
        /// </summary>
        private object? FindResource(string key)
        {
            if (Page.Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources.TryGetValue(key, out value) ? value : null;
        }
    }

    private interface IWorkflowPage_Bindings
    {
        void Initialize();
        void Update();
        void UpdateResources();
        void StopTracking();
        void NotifyXLoad(string name);
    }
}
