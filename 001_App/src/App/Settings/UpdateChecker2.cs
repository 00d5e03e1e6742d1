using System;
using System.Net;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;

namespace App.Settings
{
	/// <summary>
	/// Update check. The server address comes from the environment variable APP_UPDATE_URL;
	/// without it the placeholder below is used, which does not resolve.
	/// </summary>
	public partial class UpdateChecker2
	{
	    #region constants

		protected static string PRODUCT_UPDATE_QUERY_URL { get { return Environment.GetEnvironmentVariable("APP_UPDATE_URL") ?? "http://update.vendor.example/?"; } }

		#endregion

		public enum UpdateMode : byte
		{
			Default			= 0x00
		}

		#region fields

		/// <summary>
		/// The action to be taken when an update is selected to provide detail information.
		/// </summary>
		public UpdateMode updateAction;

		public string productId = null;
		public string productVersion = null;
		public string productEdition = null;
		public string betaReleaseNumber = null;
		
		/// <summary>
		/// If this flag is true, no prompt/alert message will show to the user.
		/// </summary>
		public bool silent = false;

		#endregion

		#region constructors

		public UpdateChecker2(UpdateMode action, string productId, string productVersion, string
									productEdition,	string betaReleaseNumber, bool silent)
		{
			this.updateAction = action;
			this.productId = productId;
			this.productVersion = productVersion;
			this.productEdition = productEdition;
			this.betaReleaseNumber = betaReleaseNumber;
			this.silent = silent;
		}

		#endregion
		
		#region methods

		public void Start()
		{
			try
			{
				int tmp1 = -1;
				int tmp2 = -1;
				if (!WinInet.EnsureConnected(ref tmp1, ref tmp2))
				{
					return;
				}
				
				Thread thread = new Thread(new ThreadStart(this.checkThreadStart));
				thread.IsBackground = true;
				thread.ApartmentState = ApartmentState.STA;
				thread.Start();
			}
			catch (Exception ex)
			{
				if (!silent)
				{
					displayErrorMsg(ex.Message);
				}
			}
		}

		protected void checkThreadStart()
		{
			try
			{
				string uri = PRODUCT_UPDATE_QUERY_URL + "pid=" + productId + "&v=" + productVersion + "&e=" + productEdition;
				if (betaReleaseNumber != null && !betaReleaseNumber.Equals(""))
				{
					uri += "&t=" + betaReleaseNumber;
				}
				
				WebClient wc = new WebClient();
				byte[] data = wc.DownloadData(uri);
				string str = Encoding.ASCII.GetString(data);
				
				UpdateInfo pui = UpdateInfo.parse(str);
				
				if (pui != null)
				{
					switch(pui.availability)
					{
						case UpdateInfo.Availability.NotAvailable:
							if (!silent)
							{
								this.displayNoUpdateMsg(pui);
							}
							break;
						case UpdateInfo.Availability.Available:
							if (MessageBox.Show(	null,
													"A " + pui.name + " update is available.  Please review the following information:\n" +
														"\n" + pui.name + " " + pui.version + "\n\n" + pui.msg +
														"\n\nWould you like to learn more about this update?",
													pui.name + " " + productVersion,
													MessageBoxButtons.YesNo,
													MessageBoxIcon.Information				) == DialogResult.Yes)
							{
								this.handleUpdateAction(pui);
							}
							break;
						case UpdateInfo.Availability.OtherEditionAvailable:
							if (!silent)
							{
								this.displayNoUpdateMsg(pui);
							}
							if (MessageBox.Show(	null,
													pui.name + " " + pui.edition + " is available.\n\n" + pui.msg 
													+ "\n\nWould you like to learn more about " 
													+ pui.edition + "?",
													pui.edition + " Available",
													MessageBoxButtons.YesNo,
													MessageBoxIcon.Information				) == DialogResult.Yes)
							{
								this.handleUpdateAction(pui);
							}
							break;
						case UpdateInfo.Availability.OtherProductAvailable:
							if (!silent)
							{
								this.displayNoUpdateMsg(pui);
								string productName = pui.name + " " + pui.edition;
								if (MessageBox.Show(	null,
													productName + " is another product from us.\n\n" + pui.msg 
													+ "\n\nWould you like to learn more about " 
													+ productName + "?",

													"Introducing " + productName,
													MessageBoxButtons.YesNo,
													MessageBoxIcon.Information				) == DialogResult.Yes)
								{
									this.handleUpdateAction(pui);
								}
							}
							break;
						default:
							throw new Exception("Unhandled update availability code: " + pui.availability);
					}
				}
				else
				{
					if (!silent)
					{
						this.displayNoUpdateMsg(pui);
					}
				}
			}
			catch (Exception ex)
			{
				if (!silent)
				{
					displayErrorMsg(ex.Message);
				}
			}
		}

		protected void handleUpdateAction(UpdateInfo pui)
		{
			if (this.updateAction == UpdateMode.Default)
			{
				UpdateChecker2.directToProductHomePage(pui);
			}
			else
			{
				throw new Exception("Unknown update action.");
			}
		}

		public static void directToProductHomePage(UpdateInfo pui)
		{
			System.Uri homePageUri;
			if (System.Uri.TryCreate(pui.homePage, UriKind.Absolute, out homePageUri)
				&& (homePageUri.Scheme == System.Uri.UriSchemeHttp || homePageUri.Scheme == System.Uri.UriSchemeHttps))
			{
				System.Diagnostics.Process.Start(pui.homePage);
			}
		}

		public void displayNoUpdateMsg(UpdateInfo pui)
		{
			MessageBox.Show(	null, 
								"Your computer is running the most recent version of this product.  No update is available at this time.",
								pui.name + " " + this.productEdition + " " + this.productVersion,
								MessageBoxButtons.OK,
								MessageBoxIcon.Information							);
		}

		public void displayErrorMsg(string errorMsg)
		{
			MessageBox.Show(	null,
								"An unexpected error occured when checking for updates.  Please try again later." +
													"\n\nDetails:\n" + errorMsg,
								"Check for Updates Error",
								MessageBoxButtons.OK,
								MessageBoxIcon.Information);
		}
		
		#endregion
	}
}
