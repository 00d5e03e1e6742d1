/*
 * Menu commands for a download-list form: each handler reads or changes the shared host form,
 * either directly or through the dialogs it opens. Save writes one URL per line to a text file,
 * taken from the selected items or else from the whole list. Import reads such a file back, checks
 * each line as an absolute URI and adds accepted items as active or pending. Start first
 * validates, then stores window layout, settings and the keys of pending and finished items before
 * it runs.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace App.ControlStyling{
	public class MainForm : MenuHandlerBase{
	public const string IncorrectUrlPrompt = "This URL is incorrect.  Would you like to keep reading the remaining data?";
	public const string ExitBlockedMessage = "At least one download is still running; program exit aborted.";

	/// <summary>
	/// Shared by every handler, which reads menu items, lists, settings and controls from this one
	/// form.
	/// </summary>
	protected HostForm host;
	internal readonly string DialogTitleText = ToolbarController.DecodeString(2143023476, 1);
	internal readonly string StatusText = StringTable.DecodeString(799152158, 7);
	public MainForm(HostForm owner)
	{
		this.host = owner;
	}
	/// <summary>
	/// Matches the sender by reference against the host's menu items; a sender that matches none of
	/// them does nothing.
	/// </summary>
	public void HandleMenuClick(object sender, EventArgs e){
		if (sender == this.host.settingsMenuItem){ShowSettingsAndApply();}
		else if (sender == this.host.exportMenuItem){ExportList();}
		else if (sender == this.host.saveMenuItem){SaveReport();}
		else if (sender == this.host.importMenuItem){ImportFile();}
		else if (sender == this.host.startMenuItem){StartApplication();}
	}
	public void ShowSettingsAndApply(){
		SettingsDialog dialog = new SettingsDialog(this.host);
		// Settings are applied only when the dialog returns OK; the dialog is disposed on either
		// outcome.
		if (DialogRunner.ShowDialog(dialog, this.host, 114, 87) == DialogResult.OK){this.host.ApplySettings(dialog.GetSettings());}
		dialog.Dispose();
	}
	public void ExportList(){
		ExportDialog dialog = new ExportDialog(this.host);
		if (DialogRunner.ShowDialog(dialog, this.host, 413, 440) == DialogResult.OK){
			string[] files = dialog.GetSelectedFiles();
			ArrayList entries = new ArrayList();
			// Each chosen file becomes one entry with a null second value, and the whole batch is
			// added in one call below.
			for (int i = 0; i < files.Length; i++){ListAccess.Add(entries, new TextUtil.Entry(files[i], null), 243, 138);}
			TextUtil.AddLinks(TextUtil.Mode.None, null, null, null, entries, this.host);
		}
		// Runs whether or not the user confirmed, so the dialog is released on cancel too.
		dialog.Close();
		dialog.Dispose();
	}
	public void SaveReport(){
		SaveFileDialog dialog = new SaveFileDialog();
		DialogOptions.SetRestoreDirectory(dialog, true, 89, 2);
		TextUtil.SetDialogOption(dialog, false, 922, 1011);
		FormAccess.SetText(dialog, SoundPlayer.DecodeString(1341498660, 0), 426, 418);
		FormAccess.SetText(dialog, LinkPrompt.CaptionText.DecodeString(425192662, 0), 576, 585);
		ControlDrawer.SetFilterIndex(dialog, 0, 633, 568);
		ControlRefresher.SetFileName(dialog, ControlsHelper.Concat(MessageText.Messages.DecodeString(737393224, 0), TrustAllCertificatePolicy.ResolveFileName(dialog, 184, 188), 10, 80), 127, 27);
		SetDialogTitle(dialog, LinkPrompt.CaptionText.DecodeString(425193252, 3), 674, 674);
		// Cancelling returns before any file is opened or written.
		if (DownloadList.ShowFileDialog(dialog, this.host, 10, 107) != DialogResult.OK){return;}
		// The second argument false means an existing file is overwritten, not appended to.
		StreamWriter writer = new StreamWriter(TrustAllCertificatePolicy.ResolveFileName(dialog, 41, 42), false);
		FileItem[] selected = this.host.GetSelectedItems();
		// A selection takes priority; only a null result falls back to every list item, so an
		// empty selection array gives an empty file.
		if (selected != null){
			foreach (FileItem item in selected){writer.WriteLine(item.Url);}
		}else{
			ArrayList items = this.host.GetDownloadList().GetItems();
			IEnumerator enumerator = ToolBarDrawing.GraphicsProvider.GetEnumerator(items, 740, 724);
			try{
				while (enumerator.MoveNext()){
					FileItem item = (FileItem)enumerator.Current;
					WriterAccess.WriteLine(writer, item.Url, 98, 39);
				}
			}finally{
				// Disposes the enumerator if it supports that, as a foreach loop would.
				IDisposable disposable = enumerator as IDisposable;
				if (disposable != null){disposable.Dispose();}
			}
		}
		writer.Close();
	}
	public void ImportFile(){
		OpenFileDialog dialog = new OpenFileDialog();
		DialogOptions.SetRestoreDirectory(dialog, true, 12, 87);
		ControlOptions.SetDialogOption(dialog, true, 950, 993);
		DialogFlags.Set(dialog, true, 364, 275);
		FormAccess.SetText(dialog, SoundPlayer.DecodeString(1341498660, 0), 398, 390);
		FormAccess.SetText(dialog, LinkPrompt.CaptionText.DecodeString(425192670, 8), 241, 248);
		ControlDrawer.SetFilterIndex(dialog, 0, 13, 76);
		SetDialogTitle(dialog, StringTable.DecodeString(799153037, 0), 903, 903);
		if (DownloadList.ShowFileDialog(dialog, this.host, 626, 531) != DialogResult.OK){return;}
		DownloadList list = this.host.GetDownloadList();
		StreamReader reader = new StreamReader(TrustAllCertificatePolicy.ResolveFileName(dialog, 978, 977));
		string line;
		// Each line is expected to hold one URL, read until end of file.
		while ((line = reader.ReadLine()) != null){
			try{
				// The Uri is built only as a check: a blank or relative line throws and goes to
				// the prompt.
				new Uri(line);
			}catch (Exception){
				// Answering No stops reading the rest of the file; Yes skips just this line.
				if (MessageHelper.Show(this.host, ControlsHelper.Concat(line, MessageText.Messages.DecodeString(737393227, 6), 710, 668),
						StringTable.DecodeString(799151946, 0),
						MessageBoxButtons.YesNo, MessageBoxIcon.Warning, 159, 178) == DialogResult.No){break;}
				continue;
			}
			// Defaults the prompt may change through its ref parameters.
			bool startNow = true;
			bool accepted = true;
			bool skipRest = false;
			FileItem item = new FileItem();
			item.Url = line;
			// The prompt returning false, or clearing accepted, drops the line without adding it.
			if (!LinkPrompt.Show(this.host, this.host, ref item, ref startNow, ref accepted, ref skipRest)){continue;}
			if (!accepted){continue;}
			// For example, startNow true puts the item in the active placement, false in the
			// pending one.
			list.Add(startNow ? FileItem.Placement.Active : FileItem.Placement.Pending, item);
			item.Refresh();
		}
		reader.Close();
		// Sorting and refreshing happen once after the whole file, not once per line.
		this.host.GetListView().Sort(EventBinder.SortKey.None, -1);
		this.host.RefreshView();
	}
	/// <summary>
	/// On success the layout and settings are saved, the start button is disabled and true is
	/// returned; on failure only a message is shown.
	/// </summary>
	public bool TryInitialize()
	{
		bool valid = this.host.validator.Validate();
		if (valid)
		{
			SaveWindowState();
			SaveSettings();
			this.RefreshStatusLabel();
			ControlOptions.SetEnabled(this.host.startButton, false, 1018, 979);
			HostForm.OnInitialized();
			return true;
		}
		else
		{
			MessageHelper.Show(this.host, MessageText.Messages.DecodeString(737393308, 0), StringTable.DecodeString(799151945, 3),
				MessageBoxButtons.OK, MessageBoxIcon.Information, 546, 527);
		}
		return false;
	}
	/// <summary>
	/// Runs only after initialization succeeded.
	/// </summary>
	public void StartApplication(){if (TryInitialize()){MemberInvoker.Run(143, 189);}}
	internal void RefreshStatusLabel(){
		// The registration flag picks both the label text and the value passed with it.
		bool registered = this.host.GetOptions().registration.IsValid;
		StatusDisplay.Update(LinkPrompt.CaptionText.DecodeString(425190906, 7),
			registered ? ControlsHelper.Concat(HostForm.GetProductName(), ButtonStyles.DecodeString(117341154, 0), 229, 191) :
				LinkPrompt.CaptionText.DecodeString(425190706, 0), registered);
	}
	internal void SaveWindowState(){
		WindowSettings state = this.host.GetWindowSettings();
		// Size and location are kept from the last non-minimized state, so minimizing does not
		// overwrite them; the window state itself is always stored.
		if (FormAccess.GetWindowState(this.host, 718, 666) != FormWindowState.Minimized){
			state.Size = ControlOptions.GetSize(this.host, 47, 29);
			state.Location = WindowMetrics.GetLocation(this.host, 367, 350);
		}
		state.WindowState = FormAccess.GetWindowState(this.host, 112, 36);
		state.ColumnWidths = this.host.GetColumnWidths();
		state.SplitterDistance = this.host.GetSplitterDistance();
		state.ToolbarVisible = this.host.GetToolbar().IsVisible();
		state.ColumnOrder = this.host.GetColumnOrder();
		// Without a details panel the previous panel size and visibility stay as they were.
		if (this.host.detailsPanel != null){
			state.PanelSize = ControlOptions.GetSize(this.host.detailsPanel, 139, 185);
			state.PanelVisible = this.host.detailsPanel.Visible;
		}
		state.SortColumn = this.host.GetListView().GetSortColumn();
		state.SortOrder = this.host.GetListView().GetSortOrder();
	}

	public void SaveSettings()
	{
		// The three settings objects are saved before the item lists are written.
		this.host.GetWindowSettings().Save();
		this.host.GetToolbarSettings().Save();
		this.host.GetOptions().Save();
		ArrayList items = this.host.GetDownloadList().GetItems();
		StringBuilder pending = new StringBuilder();
		// The pending keys are written only when the list exists; the finished keys below are
		// written regardless.
		if (items != null){
			IEnumerator enumerator = ToolBarDrawing.GraphicsProvider.GetEnumerator(items, 180, 132);
			try{
				while (enumerator.MoveNext()){
					FileItem item = (FileItem)enumerator.Current;
					// Refreshed first so the Pending flag read next is current.
					item.Refresh();
					if (item.Pending){
						MemberInvoker.AppendText(pending, item.Key, 120, 125);
						BuilderAccess.Append(pending, ' ', 601, 528);
					}
				}
			}finally{
				IDisposable disposable = enumerator as IDisposable;
				if (disposable != null){disposable.Dispose();}
			}
			// Keys are joined with a trailing space each, and the empty trim set strips
			// whitespace: keys a and b give "a b " and are stored as "a b".
			RegistryWriter.SetValue(HostForm.settingsKey, ButtonStyles.DecodeString(117341164, 4),
				StringSplitHelper.TrimEnd(BuilderText.Get(pending, 526, 570), new char[0], 268, 335), 596, 615);
		}

		// A new builder, so finished keys are not mixed with pending ones.
		pending = new StringBuilder();
		IEnumerator finished = ToolBarDrawing.GraphicsProvider.GetEnumerator(this.host.GetDownloadList().Finished, 967, 1015);
		try{
			while (finished.MoveNext()){
				FileItem item = (FileItem)finished.Current;
				MemberInvoker.AppendText(pending, item.Key, 1021, 1016);
				BuilderAccess.Append(pending, ' ', 248, 177);
			}
		}finally{
			IDisposable disposable = finished as IDisposable;
			if (disposable != null){disposable.Dispose();}
		}
		// Same space-separated format, written straight to the settings key.
		HostForm.settingsKey.SetValue(ButtonStyles.DecodeString(117341149, 1), pending.ToString().TrimEnd(new char[0]));
	}
	/// <summary>
	/// Sets only the dialog title.
	/// </summary>
	internal static void SetDialogTitle(FileDialog dialog, string title, int key1, int key2)
	{
		dialog.Title = title;
	}
	/// <summary>
	/// Shows the form modally over the given owner and returns its result.
	/// </summary>
	internal static DialogResult ShowFormDialog(Form form, IWin32Window owner, int key1, int key2){
		return form.ShowDialog(owner);
	}

	internal static void SetContextMenu(Control control, ContextMenu menu, int key1, int key2){
		control.ContextMenu = menu;
	}

	/// <summary>
	/// Adds to any handlers already attached, so calling it twice runs the handler twice.
	/// </summary>
	internal static void AttachDragEnter(Control control, DragEventHandler handler, int key1, int key2){
		control.DragEnter += handler;
	}}}
