using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;

// Obfuscator proxies that the callers name but no file declared: each is the one framework call
// its name and argument types say, with the two key arguments ignored, except where the callers
// pass two different key XORs, which pick between the two operations they show.
namespace Downloader
{
	public partial class MessageDialog
	{
		internal static void AddExitHandler(EventHandler handler, int key1, int key2) { Application.ApplicationExit += handler; }
		internal static RegisteredWaitHandle RegisterWait(WaitHandle handle, WaitOrTimerCallback callback, object state, int timeout, bool once, int key1, int key2) { return ThreadPool.RegisterWaitForSingleObject(handle, callback, state, timeout, once); }
		internal static bool WaitForHandle(WaitHandle handle, int key1, int key2) { return handle.WaitOne(); }
		internal static long ParseLong(string text, int key1, int key2) { return long.Parse(text); }
		internal static int IndexOfChar(string text, char value, int start, int key1, int key2) { return text.IndexOf(value, start); }
	}

	public partial class SyncList
	{
		internal static WebRequest CreateRequest(string url, int key1, int key2) { return WebRequest.Create(url); }
		internal static void SetProtocolVersion(HttpWebRequest request, Version version, int key1, int key2) { request.ProtocolVersion = version; }
		internal static void SelectAllText(TextBoxBase box, int key1, int key2) { box.SelectAll(); }
	}

	public partial class ResourceLocator
	{
		/// <summary>
		/// Key XOR 65 lower-cases the text (charset and type names); any other (64 at the call
		/// sites) trims it (header values, file names).
		/// </summary>
		internal static string NormalizeText(string text, int key1, int key2)
		{
			if((key1 ^ key2) == 65)
				return text.ToLower();
			return text.Trim();
		}
		internal static string BuilderToString(StringBuilder builder, int key1, int key2) { return builder.ToString(); }
		internal static double RoundDouble(double value, int digits, int key1, int key2) { return Math.Round(value, digits); }
		/// <summary>
		/// Key XOR 39 (the error dialog) gives the error icon, 40 the information icon, any other
		/// the question icon.
		/// </summary>
		internal static Icon GetMessageIcon(int key1, int key2)
		{
			switch(key1 ^ key2)
			{
				case 39:
					return SystemIcons.Error;
				case 40:
					return SystemIcons.Information;
			}
			return SystemIcons.Question;
		}
		internal static IAsyncResult BeginResponse(WebRequest request, AsyncCallback callback, object state, int key1, int key2) { return request.BeginGetResponse(callback, state); }
	}

	public partial class OptionStore
	{
		internal static void SetApartmentState(Thread thread, ApartmentState state, int key1, int key2) { thread.SetApartmentState(state); }
		internal static Stream OpenResponseStream(WebResponse response, int key1, int key2) { return response.GetResponseStream(); }

		public partial class OptionEntry
		{
			internal static Encoding GetEncodingByName(string name, int key1, int key2) { return Encoding.GetEncoding(name); }
			internal static void SetBackgroundThread(Thread thread, bool value, int key1, int key2) { thread.IsBackground = value; }
		}
	}

	public partial class SettingsPanel
	{
		/// <summary>
		/// Key XOR 23 tests whether the text ends with the value; any other (22 at the call sites)
		/// tests equality.
		/// </summary>
		internal static bool TextMatches(string text, string value, int key1, int key2)
		{
			if((key1 ^ key2) == 23)
				return text.EndsWith(value);
			return text.Equals(value);
		}
		internal static bool WaitForHandle(Mutex mutex, TimeSpan timeout, bool exitContext, int key1, int key2) { return mutex.WaitOne(timeout, exitContext); }
		internal static void ReleaseLock(Mutex mutex, int key1, int key2) { mutex.ReleaseMutex(); }
	}

	public partial class ControlCasts
	{
		internal static WebResponse ႳႷ(WebRequest request, IAsyncResult result, int key1, int key2) { return request.EndGetResponse(result); }
		/// <summary>
		/// Key XOR 56 sets AllowAutoRedirect; any other (57 at the call sites) sets Pipelined.
		/// </summary>
		internal static void ႳႥ(HttpWebRequest request, bool value, int key1, int key2)
		{
			if((key1 ^ key2) == 56)
				request.AllowAutoRedirect = value;
			else
				request.Pipelined = value;
		}
	}

	public partial class TrayController
	{
		internal static string ConcatStrings(string first, string second, int key1, int key2) { return string.Concat(first, second); }
		internal static long GetContentLength(HttpWebResponse response, int key1, int key2) { return response.ContentLength; }
	}

	public partial class ControlLayout
	{
		internal static bool ToBoolean(int value) { return value != 0; }
		internal static int ToInt32(bool value) { return value ? 1 : 0; }
		internal static string ႰႣ(string first, string second, string third, string fourth, int key1, int key2) { return string.Concat(first, second, third, fourth); }
		internal static int ႰႥ(string text, int key1, int key2) { return int.Parse(text); }
		internal static StringBuilder ႰႳ(StringBuilder builder, char value, int key1, int key2) { return builder.Append(value); }
	}

	public partial class ListIndexer
	{
		internal static object Ⴜ(IList list, int index, int key1, int key2) { return list[index]; }
		internal static int ႥႷ(Stream stream, int key1, int key2) { return stream.ReadByte(); }
		internal static HttpStatusCode ႥႠ(HttpWebResponse response, int key1, int key2) { return response.StatusCode; }
		internal static string ႥႨ(HttpWebResponse response, int key1, int key2) { return response.ContentType; }
		internal static string GetTypeName(Type type, int key1, int key2) { return type.ToString(); }
	}

	public partial class ListCounter
	{
		internal static int Ⴍ(ICollection collection, int key1, int key2) { return collection.Count; }
		internal static ThreadState Ⴗ(Thread thread, int key1, int key2) { return thread.ThreadState; }
	}

	public partial class UrlDecoder
	{
		internal static object GetSyncRoot(ICollection collection, int key1, int key2) { return collection.SyncRoot; }
		internal static DateTime GetCurrentTime(int key1, int key2) { return DateTime.Now; }
		internal static void SetDialogResult(Form form, DialogResult result, int key1, int key2) { form.DialogResult = result; }
	}

	public partial class CharAccess
	{
		internal static void ႰႥ(HttpWebRequest request, CookieContainer cookies, int key1, int key2) { request.CookieContainer = cookies; }
		internal static char Ⴀ(string text, int index, int key1, int key2) { return text[index]; }
		internal static object GetExceptionObject(UnhandledExceptionEventArgs e, int key1, int key2) { return e.ExceptionObject; }
	}

	public partial class CastHelper
	{
		internal static bool StartsWithText(string text, string value, int key1, int key2) { return text.StartsWith(value); }
		internal static Exception GetException(ThreadExceptionEventArgs e, int key1, int key2) { return e.Exception; }
	}

	public partial class ControlRenderer
	{
		internal static void CopyText(TextBoxBase box, int key1, int key2) { box.Copy(); }
	}
}

namespace Downloader.Server
{
	public partial class ClientConnection
	{
		internal static void SetKeepAlive(HttpWebRequest request, bool value, int key1, int key2) { request.KeepAlive = value; }
		internal static string TrimChars(string text, char[] chars, int key1, int key2) { return text.Trim(chars); }
		internal static void CloseForm(Form form, int key1, int key2) { form.Close(); }
	}
}
