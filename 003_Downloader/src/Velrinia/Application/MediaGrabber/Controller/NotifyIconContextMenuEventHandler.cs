/*
 * Routes clicks from the notify icon menu and the matching MediaGrabber buttons to static
 * handlers, chosen by sender reference. The download handlers read the checked rows of
 * MediaInfoListView, each row's Tag being its MediaInfo, pass that entry's download fields to
 * LinkHandler, and uncheck the rows sent. The other handlers restore the window, open the options
 * form, clear all entries once helper threads are stopped, or exit.
 */
using System;
using System.Windows.Forms;

using Microsoft.Win32;

using Velrinia.Application;
using Velrinia.Application.DownloadAcceleratorManager;
using Velrinia.Application.MediaGrabber;
using Velrinia.Application.MediaGrabber.Model;
using Velrinia.Application.MediaGrabber.View;
using Velrinia.Application.MediaGrabber.View.Option;
using Velrinia.Application.MediaGrabber.View.Common;

using System.Collections;

namespace Velrinia.Application.MediaGrabber.Controller
{
  /// <summary>
  /// Handle context menu events for notify icon
  /// </summary>
  public class NotifyIconContextMenuEventHandler
  {
    public const string MSG_DAM_MISSING   = "A required component, Download Accelerator Manager, is missing. Please install the component at first.\n\nDo you want to learn more about Download Accelerator Manager?";
    public const string MSG_NO_DOWNLOAD_FOUND = "Please select at least one file to download at first.";

	private MediaGrabber mainApp;

	public NotifyIconContextMenuEventHandler(MediaGrabber mainApp)
	{
		this.mainApp = mainApp;
	}

	/// <summary>
	/// A sender matching none of the items is ignored.
	/// </summary>
	public void handleEvent(Object sender, System.EventArgs args)
	{
		if (sender == this.mainApp.menuItemDlLast || sender == this.mainApp.buttonDownloadLast)
    	{
			handleDownloadLastEvent(mainApp);
			return;
    	}
		  
		if (sender == this.mainApp.menuItemDlAll || sender == this.mainApp.buttonDownloadAll)
		{
			handleDownloadAllEvent(mainApp);
			return;
		}
		  
		if (sender == this.mainApp.menuItemView)
		{
			handleViewEvent(mainApp);
			return;
		}
		if (sender == this.mainApp.menuItemClear)
		{
			handleClearEvent(mainApp);
			return;
		}
		if (sender == this.mainApp.menuItemOptions)
		{
			handleOptionsEvent(mainApp);
			return;
		}
		if (sender == this.mainApp.menuItemExit)
		{
			handleExitEvent(mainApp);
			return;
		}
	}

	public static void onDownloadDoActions(MediaGrabber mainApp, int itemIndex)
	{
      // Unchecking marks the row as sent, so the next download action does not pick it up again.
      mainApp.MediaInfoListView.Items[itemIndex].Checked = false;
	}

	/// <summary>
	/// Shows a message and returns false when no row is checked; the list view lock is the same one
	/// handleDownloadAllEvent takes.
	/// </summary>
	public static bool handleDownloadLastEvent(MediaGrabber mainApp)
	{
	  lock (mainApp.MediaInfoListView)
	  {
      if(!hasDownloads(mainApp))
      {
        MessageBox.Show(MSG_NO_DOWNLOAD_FOUND, "DAM MediaGrabber", 
          MessageBoxButtons.OK, 
          MessageBoxIcon.Information);
        return false;
      }
	  
      ArrayList indices = getDownloadIndices(mainApp);
	  
	  // Indices follow list order, so this is the checked row lowest in the list.
	  int lastIndex = (int)indices[indices.Count - 1];
      MediaInfo mi = (MediaInfo)mainApp.MediaInfoListView.Items[lastIndex].Tag;
          
      LinkHandler.handleLinkForMediaGrabber(mi.downloadInfo.url,
				mi.downloadInfo.info,
				mi.downloadInfo.referer,
				mi.downloadInfo.cookie,
				mi.downloadInfo.size,
				mi.downloadInfo.getFileExtensionForDAM(mi));

  	  onDownloadDoActions(mainApp, lastIndex);
	  }
      
      // Call gc to free memory
      GC.Collect();

      return true;
	}

	/// <summary>
	/// Packs six strings per checked row into one flat array. Example: two checked rows give 12
	/// entries, with the second row's url at index 6; no checked rows give null.
	/// </summary>
	public static string[] toStringArrayForDamLinkHandler(MediaGrabber mainApp)
	{
	  ArrayList il = getDownloadIndices(mainApp);

	  int ilCount = il.Count;

	  if (ilCount == 0)
	    return null;

	  const int URLS_ARRAY_STEP = 6;
      string[] urls = new string[ilCount * URLS_ARRAY_STEP];

	  for (int i = 0; i < ilCount; i++)
	  {
        MediaInfo mi = (MediaInfo)mainApp.MediaInfoListView.Items[(int)il[i]].Tag;

		urls[i * URLS_ARRAY_STEP]     = mi.downloadInfo.url;
		urls[i * URLS_ARRAY_STEP + 1] = mi.downloadInfo.info;
		urls[i * URLS_ARRAY_STEP + 2] = mi.downloadInfo.referer;
		urls[i * URLS_ARRAY_STEP + 3] = mi.downloadInfo.cookie;
		urls[i * URLS_ARRAY_STEP + 4] = mi.downloadInfo.size;
		urls[i * URLS_ARRAY_STEP + 5] = mi.downloadInfo.getFileExtensionForDAM(mi);
	  }

      return urls;
	}

	public static bool hasDownloads(MediaGrabber mainApp)
	{
	  foreach (ListViewItem li in mainApp.MediaInfoListView.Items)
		  if (li.Checked) 
		    return true;
	  return false;
	}

	/// <summary>
	/// Indices come out ascending, since the loop follows the order of Items.
	/// </summary>
	public static ArrayList getDownloadIndices(MediaGrabber mainApp)
	{
      ArrayList indices = new ArrayList();

      foreach(ListViewItem li in mainApp.MediaInfoListView.Items)
        if(li.Checked)
          indices.Add(li.Index);

	  return indices;
	}

	public static bool handleDownloadAllEvent(MediaGrabber mainApp)
	{
	  lock (mainApp.MediaInfoListView)
	  {
        if(!hasDownloads(mainApp))
        {
          MessageBox.Show(MSG_NO_DOWNLOAD_FOUND, "DAM MediaGrabber", 
            MessageBoxButtons.OK, 
            MessageBoxIcon.Information);
          return false;
	    }

	    // Checked rows are sent only when this key holds both values "em" and "ky"; otherwise
	    // LinkHandler gets six null strings and no row is unchecked.
	    RegistryKey baseKey = Registry.CurrentUser.OpenSubKey("Software\\Velrinia\\Download Accelerator Manager", false);

	    if (baseKey != null && 
	        baseKey.GetValue("em", null) != null &&
            baseKey.GetValue("ky", null) != null)
        {
	      LinkHandler.handleLinksStringArrayForMediaGrabber(toStringArrayForDamLinkHandler(mainApp));

	      ArrayList il = getDownloadIndices(mainApp);

          // BeginUpdate and EndUpdate hold back redrawing while the rows are unchecked.
          mainApp.MediaInfoListView.BeginUpdate();
          for (int i = il.Count - 1; i > -1; i--)
          {
            int itemIndex = (int)il[i];
		    onDownloadDoActions(mainApp, itemIndex);
          }
          mainApp.MediaInfoListView.EndUpdate();
          mainApp.MediaInfoListView.Update();
	    }
	    else
	    {
          string[] urls = new string[6];
	      LinkHandler.handleLinksStringArrayForMediaGrabber(urls);
	    }

	    if (baseKey != null)
		  baseKey.Close();
	  }

      // Call gc to free memory
      GC.Collect();

      return true;
	}

	public static void handleViewEvent(MediaGrabber mainApp)
	{
		mainApp.restore();
	}
	
	public static void handleClearEvent(MediaGrabber mainApp)
	{
      // Helper threads are stopped first because they read and remove entries in MediaInfoList.
      mainApp.mediaInfoHelper.abortThreads();
      mainApp.MediaInfoList.clear();
      mainApp.MediaInfoListView.Items.Clear();
	}

	public static void handleOptionsEvent(MediaGrabber mainApp)
	{
		OptionForm of = new OptionForm(mainApp);
		of.Show();
		of.BringToFront();
		of.Activate();
	}

	public static void handleExitEvent(MediaGrabber mainApp)
	{
		mainApp.Close();
		// Closes the main form, then ends the application's message loops.
		System.Windows.Forms.Application.Exit();
	}
  }
}
