using System;
using System.IO;
using System.Collections;

namespace App.Settings {
	/// <summary>
	/// Link capture: reads the link files that the browser add-ons and the media grabber leave,
	/// given by path (command line or WM_COPYDATA) or found in the input folder.
	/// </summary>
	public partial class ThreadHelper {
		private MainForm2 mainApp;

		/// <summary>
		/// The folder is the local application data path with "Low" appended, e.g.
		/// ...\AppData\Local becomes ...\AppData\LocalLow, where the add-ons leave their link
		/// files.
		/// </summary>
		public readonly string INPUT_FOLDER = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "Low";
	
		public ThreadHelper(MainForm2 app) {
			this.mainApp = app;
		}
	
		public void AddLink(string inputFile)
		{
		  
		  try {
		    
		    if (inputFile == null || !File.Exists(inputFile)) return;	
		    handleLinks(inputFile);
		    
		  } 
		  catch{
		  }
		}
		
		public void Flush()
		{
		  try {
		    
		    if (!Directory.Exists(INPUT_FOLDER)) return;
		    
		    // Only files matching dam*.in are picked up; each is handled separately so one bad
		    // file does not stop the rest.
		    string[] allInputFiles = Directory.GetFiles(INPUT_FOLDER, "dam*.in");
		    
		    foreach(string inputFile in allInputFiles)
		      AddLink(inputFile);
		  } 
		  catch{		    
		  }
		}

		public FileStream getFileStream(string filePath) {
			try {
				// FileShare.None takes the file exclusively, so a file still being written by an
				// add-on fails to open and is left for a later pass.
				return new FileStream(filePath, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
			} catch (Exception) {
				return null;
			}
		}
		
		protected string getValue(string linkHeader) {
			// Everything after the first '=' is kept, so a value may itself contain '='. With no
			// '=' the whole line is returned. Blank values give null.
			string value = linkHeader.Substring(linkHeader.IndexOf('=') + 1);
			if (!value.Trim().Equals("")) return value;
			return null;
		}
		
		public enum LinkType : byte {Single, MultipleFromWebPage, MultipleFromMediaGrabber, Unknown};
		public static LinkType parseLinkType(string line) {
			line = line.Trim();
			if (line.Equals("0")) return LinkType.Single;
			if (line.Equals("1")) return LinkType.MultipleFromWebPage;
			if (line.Equals("2")) return LinkType.MultipleFromMediaGrabber;
			return LinkType.Unknown;
		}
		
		/// <summary>
		/// The first line holds the link type; after it, blocks of "Key=value" lines end with a
		/// blank line. A block is kept only if it had a Url, and a final block not followed by a
		/// blank line is dropped.
		/// </summary>
		public ArrayList read(FileStream linkStream, ref LinkType type, ref string refererGlobal, ref string cookieGlobal, ref string extGlobal) {
			StreamReader sr = new StreamReader(linkStream);
			ArrayList links = new ArrayList();
					
			string url = null, info = null, referer = null, cookie = null, size = null, ext = null;
			string line = sr.ReadLine();
			if (line != null) type = parseLinkType(line);
			
			while((line = sr.ReadLine()) != null) {
				line = line.Trim();
				if (line.Equals("")) {
					if (url != null) {
						ProfileManagerForm.ProfileRecord link = new ProfileManagerForm.ProfileRecord(url, info, referer, cookie, size, ext);
						links.Add(link);
						url = info = referer = cookie = size = ext = null;
					}
				} else if (line.StartsWith("Url")) {
					url = getValue(line);
				} else if (line.StartsWith("Info")) {
					info = getValue(line);
				} else if (line.StartsWith("Referer")) {
					string value = getValue(line);
					// For links from a web page, referer, cookie and extension apply to the whole
					// file and are returned through the ref parameters rather than stored per
					// link.
					if (type == LinkType.MultipleFromWebPage) refererGlobal = value;
					else referer = value;
				} else if (line.StartsWith("Cookie")) {
					string value = getValue(line);
					if (type == LinkType.MultipleFromWebPage) cookieGlobal = value;
					else cookie = value;
				} else if (line.StartsWith("Size")) {
					size = getValue(line);
				} else if (line.StartsWith("Ext")) {
					string value = getValue(line);
					if (type == LinkType.MultipleFromWebPage) extGlobal = value;
					else ext = value;
				}
			}
			if (links.Count > 0)
				EntryDialog.ShowOnNewThread(mainApp);
			return links;
		}
		
		protected void consumeLinks(FileStream linkStream, string linkFile) {
			try { 
				if (linkStream != null)
					linkStream.Close();
			} catch {}
			
			try { 
				if (File.Exists(linkFile))
					File.Delete(linkFile);
			} catch {}
		}
		
		private void handleLinks(string inputFile) {
			FileStream linkStream = getFileStream(inputFile);
			if (linkStream == null)	return;
			LinkType type = LinkType.Unknown;
			string refererGlobal = null, cookieGlobal = null, extGlobal = null;
			ArrayList links = read(linkStream, ref type, ref refererGlobal, ref cookieGlobal, ref extGlobal);
			// The file is closed and deleted before any download or dialog is started, so it is
			// never read twice, even if adding the download fails.
			consumeLinks(linkStream, inputFile);				
			if (links.Count == 1) {
				ProfileManagerForm.ProfileRecord link = (ProfileManagerForm.ProfileRecord) links[0];
				
				DownloadTask download = new DownloadTask();
				download.Url = link.Path;
				download.UserAgent = link.Password;
				// A web page's link file keeps its referer and cookie in the page's values.
				download.Proxy = link.ProxyAddress ?? refererGlobal;
				download.Identifier = link.UserName ?? cookieGlobal;
				download.TotalBytes = ProfileManagerForm.ProfileRecord.ParseSize(link.SizeText);
		
				if (link.EncodedValue != null) {
					// The extension is appended to whatever file name the new Download already
					// holds before the name is used to look up user agent and post data.
					download.Referrer += link.EncodedValue;

					ProfileManagerForm.ParseProfileValue(download.Referrer, link.EncodedValue, ref download.Hash, ref download.Data);
				}
				
				mainApp.OpenItemDialog(download);
			} else if (links.Count > 0 ||
			           type == LinkType.MultipleFromMediaGrabber ) {
				ProfileManagerForm.OpenProfileDialog(type == LinkType.MultipleFromMediaGrabber ?
        	                                  	ProfileManagerForm.ViewMode.ReadOnly : ProfileManagerForm.ViewMode.Compact,
                	                          	refererGlobal, cookieGlobal, extGlobal, links, mainApp);
			}
		}
	}
}
