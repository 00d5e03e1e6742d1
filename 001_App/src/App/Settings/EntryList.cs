/*
 * Keeps an ordered list of file categories, each with a name, a list of extensions, a target
 * folder and a mode, and stores it under a subkey of the application's registry key.
 * LoadFromRegistry builds one Category for each stored subkey and inserts it by Level; if nothing
 * is stored, it uses CreateDefaultList instead. SaveEntries deletes the stored tree, then each
 * category writes itself back. FindMatchingEntry walks the list in Level order and returns the
 * first category whose extension list holds the path's value, so order decides which category wins
 * when lists overlap. The trailing static helpers each wrap a single framework call.
 */
namespace App.Settings
{
	using System;
	using System.Threading;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Collections;
	using System.Net.Sockets;
	using System.Net;
	using System.IO;
	using Microsoft.Win32;

	/// <summary>
	/// 레지스트리에 저장되는 분류 항목 목록.
	/// </summary>
	public class EntryList
	{
		/// <summary>
		/// 분류 항목들을 담는다.
		/// </summary>	
		protected ArrayList entries;

		/// <summary>
		/// Returns the live ArrayList, not a copy, so callers that add to it directly skip both the
		/// Level ordering and the lock in Insert.
		/// </summary>
		public ArrayList Entries 
		{
			get { return this.entries; }
		}

		/// <summary>
		/// 빈 목록을 생성한다.
		/// </summary>	
		public EntryList()
		{
			this.entries = new ArrayList();
		}

		/// <summary>
		/// 순위 순서에 맞춰 분류 항목을 추가한다.
		/// </summary>
		public void Insert(Category category)
		{
			// The lock is on the ArrayList itself, so it only excludes other code that locks that
			// same instance.
			lock(this.entries)
			{
				// The new entry goes before the first entry with a strictly greater Level, so
				// equal Levels keep arrival order: with Levels [0,2,2,5], a new Level 2 lands at
				// index 3, after both existing 2s.
				for(int i = 0; i < this.Entries.Count; i++)
				{
					if(category.Level < ((Category)this.Entries[i]).Level)
					{
						if(category.Level == 255)
							category.Level = (byte)i;
						this.Entries.Insert(i, category);
						return;
					}
				}
				// A Level of 255 is treated as unassigned and is replaced by the count before
				// appending, so with three entries it becomes 3 and the entry goes last; the byte
				// cast wraps once the count passes 255.
				if(category.Level == 255)
					category.Level = (byte)this.Entries.Count;
				this.Entries.Add(category);
			}
		}

		/// <summary>
		/// 레지스트리에서 분류 항목들을 읽는다.
		/// 저장된 항목이 없으면 기본 목록을 만든다.
		/// </summary>
		public static EntryList LoadFromRegistry()
		{
			// The subkey is opened or created under the application key, with its name produced at
			// run time by IconHelper.DecodeStringB.
			RegistryKey key = PreferencesForm.CreateRegistrySubKey(MainForm2.AppRegistryKey, IconHelper.DecodeStringB(604085104, 4), 596, 583);
			EntryList res = null;
			string[] names = RegistryHelper.GetSubKeyNames(key, 19, 2);
			// A null or empty subkey list means nothing is stored, so the default list is
			// returned; it is not written back here.
			if(names != null && names.Length > 0) 
			{
				res = new EntryList();
				string[] all_names = names;
				// Storage order does not matter because Insert re-sorts by Level, and each subkey
				// is closed as soon as its category has read it.
				foreach(string name in all_names) 
				{
					Category category = new Category();
					RegistryKey sub = PreferencesPanel.OpenRegistryKey(key, name, 163, 197);
					category.LoadFromRegistry(name, sub);
					Helpers.CloseRegistryKey(sub, 462, 458);
					res.Insert(category);
				}
			}
			else
				res = CreateDefaultList();
			// Closes the parent key on both the stored and the default path.
			key.Close();
			return res;
		}

		/// <summary>
		/// 이전에 저장된 항목들을 지우고 각 항목을 레지스트리에 저장한다.
		/// </summary>
		public void SaveEntries()
		{
			try
			{
				// Errors while deleting, such as a tree that does not exist yet on the first save,
				// are ignored so that saving goes on.
				FeedbackForm.RemoveRegistryKeyTree(MainForm2.AppRegistryKey, IconHelper.DecodeStringB(604085106, 6), 68, 79);
			}
			catch 
			{
				// 지우다가 에러 무시함.
			}

			RegistryKey key = PreferencesForm.CreateRegistrySubKey(MainForm2.AppRegistryKey, IconHelper.DecodeStringB(604085116, 8), 114, 97);
			// SaveToRegistry receives no key, so where each category writes is decided inside
			// Category, not by the key opened here.
			foreach(Category category in this.Entries)
				category.SaveToRegistry();
			key.Close();
		}

		public static string ToForwardSlashes(string path)
		{
			// Returns what PathHelper.GetLowerExtension gives for the path with '/' as the
			// separator; MatchesExtension compares this value with a category's list.
			return PathHelper.GetLowerExtension(path, '/');
		}

		public static string ToBackslashes(string path)
		{
			// Returns what PathHelper.TakeUntilChar gives for the path with '\\' as the separator
			// character.
			return PathHelper.TakeUntilChar(path, '\\');
		}

		/// <summary>
		/// 경로가 분류 항목의 확장자 목록에 해당하면 true, 그렇지 않으면 false이다.
		/// </summary>
		public static bool MatchesExtension(string path, Category category)
		{
			string extension = ToForwardSlashes(path);
			// ContainsIgnoreCase trims and lowers only the list items; this value is compared
			// exactly as returned.
			return ContainsIgnoreCase(extension, category.Extensions);
		}
	
		/// <summary>
		/// 값이 목록에 포함되어 있는지 조회한다.
		/// 목록의 각 값은 공백을 자르고 소문자로 바꿔서 비교한다.
		/// </summary>
		/// <param name="value">검사할 값</param>
		/// <param name="list">검사할 목록</param>
		/// <returns></returns>
		public static bool ContainsIgnoreCase(string value, string[] list)
		{
			// An empty list returns false, and a null list throws on enumeration; an item " JPG "
			// becomes "jpg" and matches a value "jpg".
			foreach(string item in list)
			{
				if(CategoryController.IsEqualString(StatusPresenter.ToLowerText(PatternRule.TrimText(item, 772, 797), 490, 501), value, 618, 576))
					return true;
			}
			return false;
		}

		public static bool IsExcludedPath(string path)
		{
			// Uses '\\' as the separator and checks against the same patterns that CreateDirEntry
			// assigns.
			return ContainsIgnoreCase(PathHelper.GetLowerExtension(path, '\\'), GetPatternsB());
		}

		public static bool IsIgnoredName(string path)
		{
			// True if the value is in either the C or the A patterns, the lists used by the File
			// and Type default entries.
			string extension = PathHelper.GetLowerExtension(path, '\\');
			if(ContainsIgnoreCase(extension, EntryList.GetPatternsC()))
				return true;
			return ContainsIgnoreCase(extension, GetPatternsA());
		}

		/// <summary>
		/// 경로에 해당하는 분류 항목을 검색한다.
		/// 못찾을 경우 null이 리턴된다.
		/// </summary>
		/// <param name="path">파일 경로</param>
		/// <param name="list">검색할 분류 항목 목록</param>
		/// <returns></returns>
		public static Category FindMatchingEntry(string path, EntryList list)
		{
			// Returns the first match in list order, so a lower-Level category wins over a later
			// one with the same extension; a null list throws.
			foreach(Category category in list.Entries)
			{
				if(MatchesExtension(path, category))
					return category;
			}
			return null;
		}

		/// <summary>
		/// 기본 분류 항목 목록을 만든다.
		/// </summary>
		public static EntryList CreateDefaultList()
		{
			// All five defaults build their folders from the same base path, and Insert positions
			// them by their Level values.
			string basePath = UserSettings3.DefaultPath;
			EntryList res = new EntryList();
			res.Insert(CreateMainEntry(basePath));
			res.Insert(CreateSecondaryEntry(basePath));
			res.Insert(CreateTypeEntry(basePath));
			res.Insert(CreateDirEntry(basePath));
			res.Insert(CreateFileEntry(basePath));
			return res;
		}

		public static Category CreateMainEntry(string basePath)
		{
			Category res = new Category();
			res.Name = FontHelper.ColumnWidthSetter.DecodeString(703787755, 8);
			res.Extensions = new string[]
			{
				AboutForm.DecodeString(2059393441, 3),
				FlatStyler.DecodeString(1343916128, 6),
				SettingsPanel.DecodeString(459481834, 6),
				MenuController.GetPooledString(1057609672, 7),
				CategoryController.DecodeString(1952356195, 3),
				MenuController.GetPooledString(1057608304, 3),
				FlatStyler.DecodeString(1343916152, 4),
				SettingsPanel.DecodeString(459481824, 6),
				MenuController.GetPooledString(1057609714, 6),
				IconHelper.DecodeStringA(523396060, 5),
				CategoryController.DecodeString(1952356199, 2),
				MessageDialog.DecryptString(299651870, 0),
				AboutForm.DecodeString(2059393436, 4),
				FontHelper.ColumnWidthSetter.DecodeString(703787772, 2),
			};
			// The folder is the base path, a decoded string and the category name joined by
			// OptionsPanel.ConcatStrings.
			res.Folder = OptionsPanel.ConcatStrings(basePath, MessageDialog.DecryptString(299653534, 0), res.Name, 437, 490);
			// Each default category is given a different ProcessState value.
			res.Mode = NavigatorPanel.ProcessState.Failed;
			return res;
		}

		public static Category CreateSecondaryEntry(string basePath)
		{
			Category res = new Category();
			res.Name = AboutForm.DecodeString(2059393434, 4);
			res.Extensions = new string[]
			{
				AboutForm.DecodeString(2059393420, 6),
				FlatStyler.DecodeString(1343916154, 8),
				MenuController.GetPooledString(1057609439, 6),
				MenuController.GetPooledString(1057609712, 2),
				CategoryController.DecodeString(1952356205, 2),
				AboutForm.DecodeString(2059393416, 8),
			};
			res.Folder = OptionsPanel.ConcatStrings(basePath, MessageDialog.DecryptString(299653528, 6), res.Name, 801, 894);
			res.Mode = NavigatorPanel.ProcessState.Cancelled;
			return res;
		}

		public static string[] GetPatternsA()
		{
			// A new array is built on every call, so categories and callers never share one
			// instance.
			string[] res = new string[10];
			res[0] = MenuController.GetPooledString(1057609724, 4);
			res[1] = CategoryController.DecodeString(1952355987, 2);
			res[2] = AboutForm.DecodeString(2059393414, 0);
			res[3] = FlatStyler.DecodeString(1343916096, 8);
			res[4] = SettingsPanel.DecodeString(459481744, 8);
			res[5] = MenuController.GetPooledString(1057609699, 5);
			res[6] = CategoryController.DecodeString(1952355995, 0);
			res[7] = AboutForm.DecodeString(2059393150, 2);
			res[8] = FlatStyler.DecodeString(1343916105, 6);
			res[9] = IconHelper.DecodeStringB(604085101, 0);
			return res;
		}

		public static Category CreateTypeEntry(string basePath)
		{
			Category res = new Category();
			res.Name = CategoryController.DecodeString(1952355998, 3);
			// The Type entry reuses GetPatternsA, which IsIgnoredName also checks.
			res.Extensions = GetPatternsA();
			res.Folder = OptionsPanel.ConcatStrings(basePath, MessageDialog.DecryptString(299653529, 7), res.Name, 735, 640);
			res.Mode = NavigatorPanel.ProcessState.Pending;
			return res;
		}

		public static string[] GetPatternsB()
		{
			string[] res = new string[2];
			res[0] = EditorForm.GetText(1575955465, 8);
			res[1] = IconHelper.DecodeStringA(523396005, 2);
			return res;
		}

		public static Category CreateDirEntry(string basePath)
		{
			Category res = new Category();
			res.Name = MenuController.GetPooledString(1057609704, 7);
			res.Extensions = GetPatternsB();
			// The same DecryptString arguments are used for the File entry's folder.
			res.Folder = OptionsPanel.ConcatStrings(basePath, MessageDialog.DecryptString(299653535, 1), res.Name, 308, 363);
			res.Mode = NavigatorPanel.ProcessState.Complete;
			return res;
		}

		public static string[] GetPatternsC()
		{
			// A fixed set of 27 patterns, allocated fresh on each call; CreateFileEntry and
			// IsIgnoredName both use it.
			string[] res = new string[27];
			res[0] = FlatStyler.DecodeString(1343916100, 1);
			res[1] = SettingsPanel.DecodeString(459481747, 1);
			res[2] = MenuController.GetPooledString(1057609489, 1);
			res[3] = CategoryController.DecodeString(1952355969, 4);
			res[4] = AboutForm.DecodeString(2059393143, 5);
			res[5] = FlatStyler.DecodeString(1343916120, 3);
			res[6] = SettingsPanel.DecodeString(459481745, 5);
			res[7] = MenuController.GetPooledString(1057609500, 2);
			res[8] = CategoryController.DecodeString(1952355983, 3);
			res[9] = MessageDialog.DecryptString(299651867, 3);
			res[10] = AboutForm.DecodeString(2059393134, 6);
			res[11] = FontHelper.ColumnWidthSetter.DecodeString(703787761, 5);
			res[12] = FlatStyler.DecodeString(1343916122, 4);
			res[13] = IconHelper.DecodeStringB(604085096, 8);
			res[14] = SettingsPanel.DecodeString(459481736, 6);
			res[15] = EditorForm.GetText(1575955513, 6);
			res[16] = MenuController.GetPooledString(1057609473, 4);
			res[17] = IconHelper.DecodeStringA(523396013, 0);
			res[18] = CategoryController.DecodeString(1952356020, 2);
			res[19] = MessageDialog.DecryptString(299651844, 5);
			res[20] = AboutForm.DecodeString(2059393123, 2);
			res[21] = FontHelper.ColumnWidthSetter.DecodeString(703787727, 4);
			res[22] = FlatStyler.DecodeString(1343916112, 4);
			res[23] = IconHelper.DecodeStringB(604085094, 0);
			res[24] = SettingsPanel.DecodeString(459481734, 6);
			res[25] = EditorForm.GetText(1575955510, 3);
			res[26] = MenuController.GetPooledString(1057609478, 5);
			return res;
		}

		public static Category CreateFileEntry(string basePath)
		{
			Category res = new Category();
			res.Name = SettingsPanel.DecodeString(459481786, 0);
			res.Extensions = GetPatternsC();
			res.Folder = OptionsPanel.ConcatStrings(basePath, MessageDialog.DecryptString(299653535, 1), res.Name, 763, 676);
			res.Mode = NavigatorPanel.ProcessState.Warning;
			return res;
		}

		/// <summary>
		/// 웹 요청의 콘텐츠 형식을 설정한다.
		/// </summary>
		internal static void SetContentType(WebRequest request, string contentType, int key1, int key2)
		{
			// Sets the Content-Type value sent with the request.
			request.ContentType = contentType;
		}

		/// <summary>
		/// ListView에서 선택된 항목의 인덱스 컬렉션을 리턴한다.
		/// </summary>
		internal static ListView.SelectedIndexCollection GetSelectedIndices(ListView listView, int key1, int key2)
		{
			// The returned collection is live and reflects the selection at the time it is read,
			// not at the time of the call.
			return listView.SelectedIndices;
		}

		/// <summary>
		/// 컨트롤의 BackColor를 설정한다.
		/// </summary>
		internal static void SetBackColor(Control control, Color color, int key1, int key2)
		{
			// Setting BackColor raises the control's BackColorChanged and repaints it.
			control.BackColor = color;
		}

		/// <summary>
		/// 쓰레드가 백그라운드로 실행되는지 설정한다.
		/// </summary>
		internal static void SetIsBackground(Thread thread, bool value, int key1, int key2)
		{
			// A background thread does not keep the process alive once all foreground threads end.
			thread.IsBackground = value;
		}

		/// <summary>
		/// ListView의 ColumnClick 이벤트 핸들러를 추가한다.
		/// </summary>
		internal static void AddColumnClickHandler(ListView listView, ColumnClickEventHandler handler, int key1, int key2)
		{
			// The handler is added, not replaced, so adding the same handler twice makes it run
			// twice per click.
			listView.ColumnClick += handler;
		}
	
		/// <summary>
		/// 쓰레드를 시작한다.
		/// </summary>
		internal static void StartThread(Thread thread, int key1, int key2)
		{
			// Starting a thread that has already been started throws ThreadStateException.
			thread.Start();
		}

		/// <summary>
		/// 두 핸들이 다른지 조회한다.
		/// </summary>
		internal static bool IsDifferentHandle(IntPtr first, IntPtr second, int key1, int key2)
		{
			// Compares the raw pointer values only.
			return first != second;
		}

		/// <summary>
		/// 파일을 만든다.
		/// </summary>
		internal static FileStream CreateFile(string path, int key1, int key2)
		{
			// File.Create overwrites any existing file, and the caller owns the returned stream
			// and must dispose it.
			return File.Create(path);
		}

		/// <summary>
		/// 보류중인 비동기 읽기 요청을 종료합니다.
		/// </summary>
		internal static int EndRead(Stream stream, IAsyncResult result, int key1, int key2)
		{
			// Blocks until the read completes and returns the number of bytes read, or 0 at end of
			// stream.
			return stream.EndRead(result);
		}
	}
}
