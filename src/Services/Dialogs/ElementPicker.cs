/*
 * Code-behind for a dialog that picks a story element by type, using a view model taken from the
 * service container. When a type is forced, the constructor hides the type box and fills the
 * element list at once.
 */
using System;
using System.Linq;
using CommunityToolkit.Mvvm.DependencyInjection;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using StoryCADLib.Models;
using StoryCADLib.ViewModels;

namespace StoryCADLib.Services.Dialogs;

public sealed partial class ElementPicker
{
    public ElementPicker()
    {
        InitializeComponent();
        PickerVM = Ioc.Default.GetRequiredService<ElementPickerVM>();
        #nullable enable
        if (PickerVM.ForcedType is not null)
        {
            TypeBox.Visibility = Microsoft.UI.Xaml.Visibility.Collapsed;
            PickerVM.SelectedType = PickerVM.ForcedType;
            // Null arguments are passed because the handler reads neither; it works only through
            // PickerVM.
            Selector_OnSelectionChanged(null!, null!);
        }
    }
    #nullable disable
    
    public ElementPickerVM PickerVM;

    public void Selector_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        StoryItemType type;
        if (PickerVM.ForcedType is null)
        {
            var item = (ComboBoxItem)PickerVM.SelectedType!;
            // Parses the combo item's text case-insensitively into a StoryItemType; text matching
            // no member throws.
            type = (StoryItemType)Enum.Parse(typeof(StoryItemType),(string)item.Content, true);
        }
        else
            type = (StoryItemType)PickerVM.ForcedType;
        
        // Clears any earlier pick so it can't carry over to the new type.
        PickerVM.SelectedElement = null!;
        ElementBox.ItemsSource = null;
        NewButton.IsEnabled = true;
        var elements = PickerVM.StoryModel.StoryElements.Where(element => element.ElementType == type );
        // With no matches the list stays empty and disabled, while New remains enabled.
        if (elements.Count() == 0)
        {
            ElementBox.IsEnabled = false;
            return;
        }
        
        ElementBox.IsEnabled = true;
        ElementBox.ItemsSource = elements;
    }
}
