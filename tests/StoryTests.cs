/*
 * Drives the narrative tool and the element picker over fresh copies of the example story, each
 * through one view model shared by all tests. Select mimics a tap by setting the tool's selected
 * node and the tree it came from. Narrated reads the names directly under the narrator view's
 * root, so each assertion compares the narrator order after a button click. The tests cover
 * adding, moving, sectioning and deleting scenes, the messages for wrong selections, the limits on
 * moving, and listing and creating elements by type.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using StoryCADLib.Models;
using StoryCADLib.Services.Dialogs;
using StoryCADLib.Services.Dialogs.Tools;
using StoryCADLib.ViewModels;
using StoryCADLib.ViewModels.Tools;

namespace StoryCADLib.Tests;

[Collection("Uno")]
public class StoryTests
{
    private static readonly NarrativeToolVM Tool = Ioc.Default.GetRequiredService<NarrativeToolVM>();
    private static readonly ElementPickerVM Picker = Ioc.Default.GetRequiredService<ElementPickerVM>();

    // What ItemInvoked does when a tree's node is tapped.
    private static void Select(StoryModel story, string name, bool narrator)
    {
        // Index 0 is the tree's root. The search covers the root's children and their children,
        // each parent before its own children, and takes the first name match, so nodes two or
        // more levels below a child cannot be selected.
        StoryNodeItem root = (narrator ? story.NarratorView : story.ExplorerView)[0];
        Tool.SelectedNode = root.Children.SelectMany(node => node.Children.Prepend(node)).First(node => node.Name == name);
        // This flag is what the tool checks to tell the narrator tree from the explorer tree, as
        // the delete message in the second test shows.
        Tool.IsNarratorSelected = narrator;
    }

    private static List<string> Narrated(StoryModel story) => story.NarratorView[0].Children.Select(node => node.Name).ToList();

    [Fact]
    public Task NarrativeTool_AddsMovesSectionsAndDeletes() => UnoHost.Run(async () =>
    {
        StoryModel story = UnoHost.NewStory();
        NarrativeTool page = await UnoHost.Show(new NarrativeTool());
        Select(story, "Rescue at dawn", narrator: false);
        // Adding from the explorer appends the scene at the end of the narrator list.
        page.Click("NarrativeAddSceneButton");
        Assert.Equal(["Storm warning", "The wreck", "Rescue at dawn"], Narrated(story));
        Select(story, "Rescue at dawn", narrator: true);
        // Moving swaps the node with its neighbour, so the third scene moved up becomes second.
        page.Click("NarrativeMoveUpButton");
        Assert.Equal(["Storm warning", "Rescue at dawn", "The wreck"], Narrated(story));
        Select(story, "Storm warning", narrator: true);
        page.Click("NarrativeMoveDownButton");
        Assert.Equal(["Rescue at dawn", "Storm warning", "The wreck"], Narrated(story));
        Tool.NewSectionName = "Act One";
        // CreateFlyout appends the named section at the end of the narrator list, as the later
        // assertion shows.
        Tool.CreateFlyout.Execute(null);
        Select(story, "The wreck", narrator: true);
        // Deleting removes the node from the narrator view only, and the element stays in the
        // story.
        page.Click("NarrativeDeleteButton");
        Assert.Equal(["Rescue at dawn", "Storm warning", "Act One"], Narrated(story));
        Assert.Contains(story.StoryElements, element => element.Name == "The wreck");
        // The short wait lets the second tree view refresh before it is compared. Each item's last
        // text is taken as its name.
        await Task.Delay(100);
        Assert.Equal(Narrated(story), page.Find<TreeView>()[1].Find<TreeViewItem>().Select(item => item.Texts()[^1]));
    });

    [Fact]
    public Task NarrativeTool_WrongSelectionsLeaveTheTreesAloneAndSayWhy() => UnoHost.Run(async () =>
    {
        StoryModel story = UnoHost.NewStory();
        NarrativeTool page = await UnoHost.Show(new NarrativeTool());
        Select(story, "Mara", narrator: false);
        page.Click("NarrativeAddSceneButton");
        // A node that is not a scene is refused with a message and changes nothing.
        Assert.Equal("Mara is not a scene.", Tool.Message);
        Select(story, "The wreck", narrator: false);
        page.Click("NarrativeAddSceneButton");
        Assert.Equal("The wreck is already in the narrator view.", Tool.Message);
        // The selection still comes from the explorer view, so the delete is refused.
        page.Click("NarrativeDeleteButton");
        Assert.Equal("Select a node in the narrator view to delete.", Tool.Message);
        // The explorer root still has its ten children and the narrator keeps its two scenes, so
        // none of the refused actions changed either tree.
        Assert.Equal(10, story.ExplorerView[0].Children.Count);
        Assert.Equal(["Storm warning", "The wreck"], Narrated(story));
        Assert.Contains(Tool.Message, page.Texts());
    });

    [Fact]
    public Task NarrativeTool_AddsOnlyUnusedScenesAndMovesNoNodePastAnEnd() => UnoHost.Run(async () =>
    {
        StoryModel story = UnoHost.NewStory();
        NarrativeTool page = await UnoHost.Show(new NarrativeTool());
        page.Click("NarrativeAddAllUnusedScenesButton");
        // Only scenes not already narrated are appended, after the existing two.
        Assert.Equal(["Storm warning", "The wreck", "Rescue at dawn", "The inquiry"], Narrated(story));
        Select(story, "Storm warning", narrator: true);
        page.Click("NarrativeMoveUpButton");
        Select(story, "The inquiry", narrator: true);
        page.Click("NarrativeMoveDownButton");
        // Moving the first node up and the last node down leave the order unchanged.
        Assert.Equal(["Storm warning", "The wreck", "Rescue at dawn", "The inquiry"], Narrated(story));
    });

    [Fact]
    public Task ElementPicker_ListsTheChosenTypeAndCreatesAnElement() => UnoHost.Run(async () =>
    {
        StoryModel story = UnoHost.NewStory();
        // The picker is shared across tests, so ForcedType is cleared here; a type left from the
        // forced-type test would hide the type box.
        Picker.ForcedType = null;
        ElementPicker page = await UnoHost.Show(new ElementPicker());
        // In this story, index 1 of the type box lists the characters.
        page.Find<ComboBox>()[0].SelectedIndex = 1;
        ListView list = page.Find<ListView>()[0];
        Assert.Equal(["Mara", "Tobias"], list.Items.Cast<StoryElement>().Select(element => element.Name));
        list.SelectedIndex = 1;
        Assert.Equal("Tobias", Picker.SelectedElement.Name);
        Picker.NewNodeName = "Ines";
        // CreateNode makes an element of the chosen type, selects it and adds it under the
        // explorer root.
        Picker.CreateNode();
        Assert.Equal(("Ines", StoryItemType.Character), (Picker.SelectedElement.Name, Picker.SelectedElement.ElementType));
        Assert.Contains(story.ExplorerView[0].Children, node => node.Element == Picker.SelectedElement);
    });

    [Fact]
    public Task ElementPicker_WithAForcedTypeListsAtOnceAndCreatesThatType() => UnoHost.Run(async () =>
    {
        UnoHost.NewStory();
        Picker.ForcedType = StoryItemType.Scene;
        ElementPicker page = await UnoHost.Show(new ElementPicker());
        // With ForcedType set, the type box is hidden and the list fills at once with the four
        // scenes of the sample story.
        Assert.Equal(Visibility.Collapsed, page.Find<ComboBox>()[0].Visibility);
        Assert.Equal(4, page.Find<ListView>()[0].Items.Count);
        Picker.NewNodeName = "Aftermath";
        Picker.CreateNode();
        Assert.Equal(StoryItemType.Scene, Picker.SelectedElement.ElementType);
    });
}
