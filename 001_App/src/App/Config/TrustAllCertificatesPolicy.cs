/*
 * Supplies a certificate policy that accepts a server certificate only when its problem code is
 * zero, plus static helpers that each forward to one framework call, such as starting a thread,
 * closing a registry key, trimming text or reading a marshaled string. The helpers share no state
 * and need no call order.
 */
using System;
using System.Net;
using System.Threading;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using System.Drawing;
using System.Text;
using System.Collections;
using Microsoft.Win32;
using System.Runtime.InteropServices;

namespace App.Config{
	public class TrustAllCertificatesPolicy:ICertificatePolicy{
		public TrustAllCertificatesPolicy(){}
		public bool CheckValidationResult
			(ServicePoint srvPoint,
			X509Certificate certificate,
			WebRequest request,
			int certificateProblem){
			// Any nonzero problem code returns false, so the certificate is rejected.
			return certificateProblem==0;
		}
		internal static void StartThread(Thread thread, int key1, int key2){
			thread.Start();
		}
		internal static void CloseRegistryKey(RegistryKey key, int key1, int key2){
			key.Close();
		}
		internal static string TrimStringEnds(string text, char[] trimChars, int key1, int key2){
			// The key pair picks which end to trim. For example, key1 64 XOR key2 7 gives 71, so
			// leading characters are trimmed, and any other result trims trailing ones.
			if((key2 ^ key1)==71){
				return text.TrimStart(trimChars);
			}
			return text.TrimEnd(trimChars);
		}
		internal static void AddCheckedChangedHandler(CheckBox checkBox, EventHandler handler, int key1, int key2){
			checkBox.CheckedChanged+=handler;
		}
		internal static Encoding GetEncodingByCodePage(int codePage, int key1, int key2){
			return Encoding.GetEncoding(codePage);
		}
		internal static Icon GetWarningIcon(int key1, int key2){
			return SystemIcons.Warning;
		}
		internal static Control GetParentControl(Control control, int key1, int key2){
			return control.Parent;
		}
		internal static string ReadAutoStringFromPointer(IntPtr pointer, int key1, int key2){
			// Reads a null-terminated string from unmanaged memory, using the platform's default
			// character width.
			return Marshal.PtrToStringAuto(pointer);
		}
		internal static bool HashtableContainsKey(Hashtable table, object key, int key1, int key2){
			return table.Contains(key);
		}
	}
}
