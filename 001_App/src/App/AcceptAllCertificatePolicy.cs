/*
 * Decides certificate acceptance for the legacy ICertificatePolicy hook, accepting only a zero
 * problem code, and provides static helpers that start a thread or read a tree node index, menu
 * item index or message code.
 */
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Windows.Forms;

namespace App
{
	public class AcceptAllCertificatePolicy : ICertificatePolicy
	{
		public bool CheckValidationResult(ServicePoint servicePoint, X509Certificate certificate, WebRequest request, int certificateProblem)
		{
			// Any nonzero certificateProblem returns false, so the platform rejects the
			// connection.
			return certificateProblem == 0;
		}
		internal static void StartThread(Thread thread, int key1, int key2)
		{
			thread.Start();
		}

		internal static int GetNodeIndex(TreeNode node, int key1, int key2)
		{
			return node.Index;
		}
		internal static int GetMenuItemIndex(MenuItem menuItem, int key1, int key2)
		{
			return menuItem.Index;
		}

		/// <summary>
		/// Message is a struct, so passing it by ref reads Msg from the caller's value without
		/// copying it.
		/// </summary>
		internal static int GetMessageCode(ref Message message, int key1, int key2)
		{
			return message.Msg;
		}
	}
}
