using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;

namespace Tests
{
	// Helpers the test classes share.
	static class Shared
	{
		// A window's or page's field (its controls are private), by name.
		public static T Field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(owner);
		}

		// The token the hidden-string stand-ins give for (id, salt): how a test names a switch,
		// header or registry value whose text is hidden.
		public static string Token(int id, int salt)
		{
			return "s" + (id ^ salt).ToString("x");
		}

		// A free loopback port for a server the test starts.
		public static int FreePort()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		public static void CloseAllForms()
		{
			foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
				form.Dispose();
		}
	}
}
