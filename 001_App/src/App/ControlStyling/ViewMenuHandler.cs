/*
 * Turns clicks on the owner form's View menu into display changes. HandleClick matches the sender
 * by reference against the toolbar, panel and list items and passes true, so the matching method
 * flips that item's check mark before applying it. Any other sender is treated as a view-mode
 * item. Each toggle method reads the check state back to show or hide its control, so a call with
 * false reapplies the current state without changing it.
 */
namespace App.ControlStyling {
	using System;
	using System.Windows.Forms;
	using System.Collections;
	using System.Drawing;

	public class ViewMenuHandler:MenuHandlerBase {protected HostForm Owner;

	public ViewMenuHandler(HostForm owner) {
		this.Owner=owner;
	}

	/// <summary>
	/// Each match returns early, so only senders that are none of the three toggle items reach
	/// exclusive selection.
	/// </summary>
	public void HandleClick(object sender,EventArgs e) {
		  if (sender==Owner.ToolbarMenuItem)
		  {
		      ShowToolbar(true);
		      return;       
		  } 
		  if (sender==Owner.PanelMenuItem)       
		  {
		      SyncPanelVisibility(true);
		      return;
		  }
		  if (sender==Owner.ListMenuItem)
		  {
		      SetListVisible(true);
		      return;
		  }    
		  SelectExclusive(sender); 
	}
	public void ShowToolbar(bool toggle) {
		 MenuItem item=this.Owner.ToolbarMenuItem;
		 if (toggle)
		 {
		    MenuItemHelper.SetChecked(item,!MenuItemHelper.IsChecked(item,352,271),467,487);
		 } 
		 // Runs before the creation step, so hiding skips a FloatingWindow that does not exist yet.
		 if (!MenuItemHelper.IsChecked(item,883,796)) 
		 {
		     if (this.Owner.FloatingWindow!=null) this.Owner.FloatingWindow.Hide();
		     return;
		 }
		  // The floating window is created on the first show and stored on the owner, so later
		  // shows reuse it.
		  if (this.Owner.FloatingWindow==null)
		  {
		      this.Owner.FloatingWindow=new CurrentIdentityProvider(this.Owner);
		      // With a saved layout, the position read from the new window is applied; otherwise
		      // the window is placed at the owner's saved location.
		      FormPlacement.Apply(this.Owner.FloatingWindow,this.Owner.HasLayout()?
		         ControlAccessor.GetPosition(this.Owner.FloatingWindow):
		         this.Owner.GetState().Location,701,699);          
		  } 	
		  this.Owner.FloatingWindow.Show();
	}
	/// <summary>
	/// Clears every item in the view-mode menu, then checks the sender, so the sender ends up as
	/// the only checked item; a sender that is not a MenuItem makes the cast throw.
	/// </summary>
	public void SelectExclusive(Object sender) {        
	 foreach (MenuItem item in MenuItemSource.Accessor.GetMenuItems(Owner.ViewModeMenu,129,183)) {
		 MenuItemHelper.SetChecked(item,false,363,351); 
	 }
	 MenuItemHelper.SetChecked((MenuItem)sender,true,756,704);
	 // The mode is read from the owner only after the check marks change, so this step must come
	 // last.
	 this.Owner.GetView().SetMode(this.Owner.GetSelectedMode());
	}

	public void SyncPanelVisibility(bool toggle) {
	    MenuItem item=this.Owner.PanelMenuItem;
	    if (toggle)
	    {
	        MenuItemHelper.SetChecked(item,!MenuItemHelper.IsChecked(item,840,807),829,777);
	    } 
	    // Panel visibility follows the item's Checked property directly.
	    this.Owner.SidePanel.Visible=item.Checked; 
	}

	public void SetListVisible(bool toggle) {
	  MenuItem item=this.Owner.ListMenuItem;
	  if (toggle)
	  {
	     MenuItemHelper.SetChecked(item,!MenuItemHelper.IsChecked(item,367,256),182,130);
	  } 
	  this.Owner.GetListView().Visible=MenuItemHelper.IsChecked(item,223,176); 
	  // Showing or hiding the list changes the space left for other controls, so the layout is
	  // refreshed afterwards.
	  this.Owner.GetLayoutManager().PerformUpdate();     
	}

   /// <summary>
   /// Each helper below loops until check XOR key equals its constant, then makes a single call on
   /// the given control or collection.
   /// </summary>
   internal static void SuspendControlLayout(Control control, int key, int check)
   {
      while ((check ^ key) != 57)
      {}
      control.SuspendLayout();
   }

   internal static ListView.ColumnHeaderCollection GetColumns(ListView listView, int key, int check)
   {
      while ((check ^ key) != 46)
      {}
      return listView.Columns;
   }

   internal static void RemoveListItem(ArrayList list, int index, int key, int check)
   {
      while ((check ^ key) != 112)
      {}
      list.RemoveAt(index);
   }

   internal static void SetForeColor(Control control, Color color, int key, int check)
   {
      while ((check ^ key) != 86)
      {}
      control.ForeColor=color;
   }
}
}
