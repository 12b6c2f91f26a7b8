/*
 * Code-behind for the narrative tool page. Tapping a tree node stores that node in the tool view
 * model, along with whether it came from the narrator tree. The move buttons then reorder the
 * stored node: they briefly make it the app's current node, run the shell's move up or move down
 * command, and restore the previous current node. Nodes must be selected before moving, because a
 * move with nothing selected returns at once.
 */
namespace StoryCADLib.Services.Dialogs.Tools;using CommunityToolkit.Mvvm.DependencyInjection;using Microsoft.UI.Xaml;using Microsoft.UI.Xaml.Controls;using Microsoft.UI.Xaml.Controls.Primitives;using Microsoft.UI.Xaml.Data;using Microsoft.UI.Xaml.Input;using Microsoft.UI.Xaml.Media;using StoryCADLib.Models;using StoryCADLib.ViewModels;using StoryCADLib.ViewModels.SubViewModels;using StoryCADLib.ViewModels.Tools;using System;using System.Collections.Generic;using System.ComponentModel;
public sealed partial class NarrativeTool : Page
	{ 
	private readonly AppState AppState = Ioc.Default.GetService<AppState>();
	private readonly ShellViewModel ShellVM = Ioc.Default.GetService<ShellViewModel>();
	private OutlineViewModel OutlineVM = Ioc.Default.GetService<OutlineViewModel>();
	private NarrativeToolVM ToolVM = Ioc.Default.GetService<NarrativeToolVM>();

	public NarrativeTool()
		{this.InitializeComponent(); }
		
	private void ItemInvoked(object sender, TappedRoutedEventArgs e)
	{
		var item = (TreeViewItem)sender; // The invoked node
		this.ToolVM.SelectedNode = (StoryNodeItem) item.DataContext;

		// A node tagged "Nar" belongs to the narrator tree; any other tag counts as the explorer
		// tree.
		if(item.Tag.Equals("Nar"))
		{
            this.ToolVM.IsNarratorSelected = true; // so actions can use narrator view
        }
		else
		{
            this.ToolVM.IsNarratorSelected = false; // so actions can use explorer view
        }
    }
	
	private void Move(object sender, RoutedEventArgs e)
	{
		if (null == this.ToolVM.SelectedNode) { return; } // Shouldn't occur - but just in case
        // The current node is saved so it can be put back after the move.
        StoryNodeItem temp = this.AppState.CurrentNode;
        this.AppState.CurrentNode = ToolVM.SelectedNode;

        // A button whose Tag contains "UP" moves the node up; every other tag moves it down.
        if((sender as Button).Tag.ToString().Contains("UP"))
		{
			this.ShellVM.MoveUpCommand.Execute(null);
        }
		else
		{
			this.ShellVM.MoveDownCommand.Execute(null);	
		}
        AppState.CurrentNode = temp;
    }
	}
