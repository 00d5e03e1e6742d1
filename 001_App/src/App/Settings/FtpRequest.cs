using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Text;
using System.IO; 
 
 
namespace App.Settings {
	/// <summary>
	/// Web request that talks to an FTP server over a control and a passive data channel
	/// </summary>
	public class FtpRequest : WebRequest {

		// Size of buffer used for reading data from sockets
		private static int bufferSize = 512;

		// Offset from which a transfer is resumed
		protected long ResumeOffset;

		// Socket for the data channel
		protected Socket DataSocket;

		// Length of the remote resource
		protected long RequestLength;

		// Content type of the resource
		protected string RequestContentType;

		// Credentials to supply to a request
		protected ICredentials ClientCredentials;

		// Whether the request authenticates ahead
		protected bool AuthenticateAhead;

		// Proxy settings for a client request
		protected IWebProxy ProxyServer;

		// Uri of resource to return to client
		protected Uri TargetUri;

		// Timeout for a client request (in milliseconds)
		protected int TimeoutMs;

		// host name of the ftp server
		private string hostName;

		// current directory on the ftp server
		private string currentDirectory;

		// username to login with
		private string userName;

		// password to login with
		private string password;

		// text collected from the last reads
		private string replyText;

		// command port
		private int port;

		// bytes read or written in the last buffer operation
		private int bytesRead;

		// socket for communicating with the ftp server
		private Socket controlSocket;

		// last response code
		private int replyCode;

		// tracks when the device is connected or not
		private bool isConnected;

		// the last message returned from the ftp server
		private string replyMessage;

		// buffer for reading from ftp server
		private byte[] buffer;

		// encoding type of text
		private Encoding encoding;

		// file handle
		private IntPtr fileHandle;

		/// <summary>
		/// Length of the remote resource
		/// </summary>
		public override long ContentLength {
			get {return RequestLength;}
			set {RequestLength = value;}
		}

		/// <summary>
		/// Content type of resource to return to client
		/// </summary>
		public override string ContentType {
			get {return RequestContentType;}
			set {RequestContentType = value;}
		}

		/// <summary>
		/// Credential information with which to authenticate client access
		/// </summary>
		public override ICredentials Credentials {
			get {return ClientCredentials;}
			set {ClientCredentials = value;}
		}

		/// <summary>
		/// Determines whether the request authenticates ahead
		/// </summary>
		public override bool PreAuthenticate {
			get {return AuthenticateAhead;}
			set {AuthenticateAhead = value;}
		}

		/// <summary>
		/// Gets or set Proxy settings passed in
		/// </summary>
		public override IWebProxy Proxy {
			get {return ProxyServer;}
			set {ProxyServer = value;}
		}

		/// <summary>
		/// Gets the Uri supplied at initialization
		/// </summary>
		public override Uri RequestUri {
			get {return TargetUri;}
		}

		/// <summary>
		/// Gets or set the timeout for a request
		/// </summary>
		public override int Timeout {
			get {return TimeoutMs;}
			set {TimeoutMs = value;}
		}

		/// <summary>
		/// Gets or sets the offset from which a transfer is resumed
		/// </summary>
		public long ResumeOffsetProperty {
			get { return ResumeOffset; }
			set { ResumeOffset = value; }
		}

		public FtpRequest(Uri uri) {
			// Initialize defaults
			ResumeOffset = -1L;
			RequestLength = -1L;
			RequestContentType = MenuController.GetPooledString(1057609433, 0);
			AuthenticateAhead = true;
			TimeoutMs = -1;

			buffer = new byte[bufferSize];
			encoding = CookieStore.Ⴈ(766, 667);
			fileHandle = IntPtr.Zero;

			// Create uri for handling request
			TargetUri = uri;

			// Host name of request is the host name in the Uri
			SetHost(PlatformHelper.GetUriHost(uri, 421, 490));

			currentDirectory = MenuController.GetPooledString(1057607960, 1);
			userName = MessageDialog.DecryptString(299654510, 5);
			password = CategoryController.DecodeString(1952355376, 3);

			port = 21;
			isConnected = false;
		}

		/// <summary>
		/// Set the host name that our clients connect to
		/// </summary>
		public void SetHost(string host) {
			hostName = host;
		}

		public string GetHost() {
			return hostName;
		}

		/// <summary>
		/// Sets the port that command requests are sent to
		/// </summary>
		public void SetPort(int value) {
			port = value;
		}

		public int GetPort() {
			return port;
		}

		/// <summary>
		/// Sets the current directory
		/// </summary>
		public void SetCurrentDirectory(string directory) {
			currentDirectory = directory;
		}

		public string GetCurrentDirectory() {
			return currentDirectory;
		}

		/// <summary>
		/// Sets the client's username
		/// </summary>
		public void SetUserName(string name) {
			userName = name;
		}

		/// <summary>
		/// Sets the client's password
		/// </summary>
		public void SetPassword(string value) {
			password = value;
		}

		/// <summary>
		/// Reads a listing for the given path over the data channel
		/// </summary>
		/// <param name="path">Path to list</param>
		/// <returns>The lines of the listing</returns>
		public string[] ReadLines(string path) {
			if (!isConnected)
				Connect();

			Socket dataSocket = CreateDataSocket();
			SendCommand(TunnelResponse.ConcatenatePair(EditorForm.GetText(1575953196, 8), path, 629, 600));

			if (replyCode != 150 && replyCode != 125)
				throw new IOException(DragDropOverlayForm.SubstringFrom(replyMessage, 4, 403, 460));

			replyText = MessageDialog.DecryptString(299653663, 8);
			int count;
			do {
				count = SiteEditForm.ReceiveBytes(dataSocket, buffer, buffer.Length, SocketFlags.None, 377, 332);
				replyText = TunnelResponse.ConcatenatePair(replyText, PlatformHelper.ShellNative.DecodeBytes(encoding, buffer, 0, count, 975, 937), 463, 482);
			} while (count > 0);

			string[] lines = ItemMatcher.SplitText(replyText, new char[] { '\n' }, 452, 503);

			dataSocket.Close();
			ReadResponse();
			if (replyCode != 226)
				throw new IOException(replyMessage.Substring(4));

			return lines;
		}

		/// <summary>
		/// Asks the server for the size of a file
		/// </summary>
		public long GetFileSize(string fileName) {
			long size;

			if (!isConnected)
				Connect();

			SendCommand(TunnelResponse.ConcatenatePair(FontHelper.ColumnWidthSetter.Ⴐ(703790369, 7), fileName, 518, 555));

			size = 0L;
			if (replyCode != 213)
				throw new IOException(replyMessage.Substring(4));

			size = SiteEditForm.ParseLong(DragDropOverlayForm.SubstringFrom(replyMessage, 4, 20, 75), 864, 882);
			return size;
		}

		/// <summary>
		/// Connect to the ftp server
		/// </summary>
		public void Connect() {
			NetworkCredential credential;

			controlSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

			IPEndPoint endPoint = new IPEndPoint(ItemListPanel.GetAddressList(RegistrySnapshot.ResolveHost(hostName, 366, 295), 229, 250)[0], port);
			try {
				HardwareInfo.ConnectSocket(controlSocket, endPoint, 184, 237);
			} catch (Exception) {
				throw new IOException(MenuController.GetPooledString(1057609414, 0));
			}

			ReadResponse();
			if (replyCode != 220) {
				Close();
				throw new IOException(DragDropOverlayForm.SubstringFrom(replyMessage, 4, 729, 646));
			}

			if (Category.GetCredentials(this, 751, 753) != null && Category.GetCredentials(this, 587, 597) is NetworkCredential) {
				credential = (NetworkCredential)Category.GetCredentials(this, 487, 505);
				userName = CookieStore.CookieEntry.Ⴄ(credential, 133, 165);
				password = FileDownloader.GetPassword(credential, 564, 612);
			}

			SendCommand(TunnelResponse.ConcatenatePair(SettingsPanel.DecodeString(459484500, 4), userName, 243, 222));
			if (replyCode != 331 && replyCode != 230) {
				Disconnect();
				throw new IOException(DragDropOverlayForm.SubstringFrom(replyMessage, 4, 582, 537));
			}

			if (replyCode != 230) {
				SendCommand(MessageDialog.DecryptString(299654551, 8) + password);
				if (replyCode != 230 && replyCode != 202) {
					Disconnect();
					throw new IOException(replyMessage.Substring(4));
				}
			}

			isConnected = true;
		}

		/// <summary>
		/// Selects binary or ascii transfer mode
		/// </summary>
		public void SetTransferType(bool binary) {
			if( binary ) {
				SendCommand(AboutForm.DecodeString(2059392628, 4));
			} else {
				SendCommand(IconHelper.DecodeStringA(523395772, 5));
			}
			if (replyCode != 200)
				throw new IOException(DragDropOverlayForm.SubstringFrom(replyMessage, 4, 585, 534));
		}

		/// <summary>
		/// Transfers a remote file into a local file of the same name
		/// </summary>
		/// <param name="fileName">Name of the remote file</param>
		public void Store(string fileName) {
			Transfer(fileName, MessageDialog.DecryptString(299653653, 2), false);
		}

		/// <summary>
		/// Transfers a remote file, optionally resuming
		/// </summary>
		public void StoreFile(string fileName, bool resume) {
			Transfer(fileName, MessageDialog.DecryptString(299653649, 6), resume);
		}

		/// <summary>
		/// Transfers a remote file into the given local file
		/// </summary>
		/// <param name="remoteName">name of file on the server</param>
		/// <param name="localName">name of file on the client</param>
		public void UploadFile(string remoteName, string localName) {
			Transfer(remoteName, localName, false);
		}

		/// <summary>
		/// Transfers a remote file into a local file, and has the ability to restart from where the transfer left off
		/// </summary>
		/// <param name="remoteName">Server's file name</param>
		/// <param name="localName">Client's file name</param>
		/// <param name="resume">Is this a restart?</param>
		public void Transfer(string remoteName, string localName, bool resume) {
			if (!isConnected)
				Connect();

			SetTransferType(true);
			if (CategoryController.IsEqualString(localName, MessageDialog.DecryptString(299653663, 8), 930, 904))
				localName = remoteName;

			if (!TextCodec.FileExists(localName, 15, 3)) {
				Stream created = EntryList.CreateFile(localName, 599, 563);
				PathHelper.CloseStream(created, 294, 334);
			}

			FileStream stream = FontHelper.GraphicsAccessor.OpenFile(ref localName, ref fileHandle, FileAccess.ReadWrite, FileMode.OpenOrCreate, FileShare.ReadWrite);
			Socket dataSocket = CreateDataSocket();

			long offset = 0L;
			if (resume) {
				offset = MenuCommandHandler.GetStreamLength(stream, 581, 559);
				if (offset > 0L) {
					SendCommand(FileSelectorPanel.Combine(MessageDialog.DecryptString(299654533, 2), offset, 358, 372));
					if (replyCode != 350)
						offset = 0L;
				}
				if (offset > 0L)
					ItemMatcher.SeekStream(stream, offset, SeekOrigin.Begin, 202, 223);
			}

			SendCommand(TunnelResponse.ConcatenatePair(IconHelper.DecodeStringA(523395715, 1), remoteName, 814, 771));
			if (replyCode != 150 && replyCode != 125)
				throw new IOException(DragDropOverlayForm.SubstringFrom(replyMessage, 4, 766, 673));

			do {
				bytesRead = SiteEditForm.ReceiveBytes(dataSocket, buffer, buffer.Length, SocketFlags.None, 193, 244);
				UiCoordinator.WriteBytes(stream, buffer, 0, bytesRead, 961, 954);
			} while (bytesRead > 0);

			PathHelper.CloseStream(stream, 657, 761);
			if (fileHandle != IntPtr.Zero) {
				FontHelper.GraphicsAccessor.CloseHandle(fileHandle);
				fileHandle = IntPtr.Zero;
			}

			if (dataSocket.Connected)
				dataSocket.Close();
			ReadResponse();
			if (replyCode != 226 && replyCode != 250)
				throw new IOException(replyMessage.Substring(4));
		}

		/// <summary>
		/// Sends a local file to the ftp server
		/// </summary>
		public void Retrieve(string fileName) {
			Download(fileName, false);
		}

		/// <summary>
		/// Sends a local file to the ftp server, and has the ability to restart from where the transfer left off
		/// </summary>
		/// <param name="fileName">Local file name</param>
		/// <param name="resume">Is this a restart?</param>
		public void Download(string fileName, bool resume) {
			if (!isConnected)
				Connect();

			SetTransferType(true);
			Socket dataSocket = CreateDataSocket();

			long offset = 0L;
			if ( resume ) {
				try {
					SetTransferType(true);
					offset = GetFileSize(fileName);
				} catch( Exception ) {
					offset = 0L;
				}
			}

			if (offset > 0L) {
				SendCommand(FileSelectorPanel.Combine(MessageDialog.DecryptString(299654529, 6), offset, 745, 763));
				if (replyCode != 350)
					offset = 0L;
			}

			SendCommand(TunnelResponse.ConcatenatePair(SettingsPanel.DecodeString(459484493, 5), SiteEditForm.GetFileNameOf(fileName, 31, 112), 688, 669));
			if (replyCode != 125 && replyCode != 150)
				throw new IOException(DragDropOverlayForm.SubstringFrom(replyMessage, 4, 114, 45));

			FileStream stream = new FileStream(fileName, FileMode.Open);
			if (offset != 0L)
				ItemMatcher.SeekStream(stream, offset, SeekOrigin.Begin, 185, 172);

			int count;
			while ((count = bytesRead = AboutForm.ReadStream(stream, buffer, 0, buffer.Length, 370, 289)) > 0)
				SettingsStore2.SendSocket(dataSocket, buffer, bytesRead, SocketFlags.None, 653, 668);

			PathHelper.CloseStream(stream, 10, 98);

			if (dataSocket.Connected)
				dataSocket.Close();
			ReadResponse();
			if (replyCode != 226 && replyCode != 250)
				throw new IOException(replyMessage.Substring(4));
		}

		/// <summary>
		/// Deletes a file
		/// </summary>
		public void DeleteFile(string fileName) {
			if (!isConnected)
				Connect();

			SendCommand(TunnelResponse.ConcatenatePair(FlatStyler.DecodeString(1343916300, 4), fileName, 667, 694));
			if (replyCode != 250)
				throw new IOException(DragDropOverlayForm.SubstringFrom(replyMessage, 4, 679, 760));
		}

		/// <summary>
		/// Renames a file
		/// </summary>
		public void Rename(string oldName, string newName) {
			if (!isConnected)
				Connect();

			SendCommand(TunnelResponse.ConcatenatePair(FontHelper.ColumnWidthSetter.Ⴐ(703790393, 7), oldName, 631, 602));
			if (replyCode != 350)
				throw new IOException(DragDropOverlayForm.SubstringFrom(replyMessage, 4, 525, 594));

			SendCommand(TunnelResponse.ConcatenatePair(IconHelper.DecodeStringB(604083282, 0), newName, 501, 472));
			if (replyCode != 250)
				throw new IOException(replyMessage.Substring(4));
		}

		/// <summary>
		/// Remove a directory 
		/// </summary>
		public void RemoveDirectory(string directory) {
			if (!isConnected)
				Connect();

			SendCommand(TunnelResponse.ConcatenatePair(AboutForm.DecodeString(2059392622, 5), directory, 973, 992));
			if (replyCode != 250)
				throw new IOException(DragDropOverlayForm.SubstringFrom(replyMessage, 4, 169, 246));
		}

		/// <summary>
		/// Make a directory 
		/// </summary>
		public void MakeDirectory(string directory) {
			if (!isConnected)
				Connect();

			SendCommand(TunnelResponse.ConcatenatePair(MessageDialog.DecryptString(299654542, 1), directory, 228, 201));
			if (replyCode != 250)
				throw new IOException(DragDropOverlayForm.SubstringFrom(replyMessage, 4, 242, 173));
		}

		/// <summary>
		/// Set the current working directory
		/// </summary>
		public void ChangeDirectory(string directory) {
			if (CategoryController.IsEqualString(directory, MenuController.GetPooledString(1057607966, 7), 1000, 962))
				return;

			if (!isConnected)
				Connect();

			SendCommand(TunnelResponse.ConcatenatePair(SettingsPanel.DecodeString(459484488, 8), directory, 576, 621));
			if (replyCode != 250)
				throw new IOException(DragDropOverlayForm.SubstringFrom(replyMessage, 4, 58, 101));

			currentDirectory = directory;
		}

		/// <summary>
		/// Closes the data channel, logs out and releases the file handle
		/// </summary>
		public void Close() {
			try {
				if (DataSocket != null && SettingsStore.IsConnected(DataSocket, 710, 709)) {
					Helpers.CloseSocket(DataSocket, 872, 773);
					DataSocket = null;
				}
			} catch(Exception ) {
			}

			try {
				if( controlSocket != null )
					SendCommand(MessageDialog.DecryptString(299654537, 1));
				Disconnect();
			} catch( Exception ) {
			}

			if( EntryList.IsDifferentHandle( fileHandle, IntPtr.Zero, 41, 32) ) {
				FontHelper.GraphicsAccessor.CloseHandle(fileHandle);
				fileHandle = IntPtr.Zero;
			}
		}

		/// <summary>
		/// Closes the control connection
		/// </summary>
		void Disconnect() {
			if( controlSocket != null )
				Helpers.CloseSocket(controlSocket, 1008, 925);
			controlSocket = null;
			isConnected = false;
		}

		/// <summary>
		/// Parses the response code from a command
		/// </summary>
		void ReadResponse() {
			replyText = MessageDialog.DecryptString(299653652, 3);

			// Collect the entire response from ftp server
			replyMessage = ReadReply();

			// Parse for the status code. RFC 959 states that a server response should 
			// be a three digit integer with an optional description message added
			replyCode = int.Parse(MainMenuView.ExtractText(replyMessage, 0, 3, 864, 889));
		}

		/// <summary>
		/// This function is used to get all responses from an ftp command. It is necessary
		/// because the server may send responses in chunks instead of complete lines
		/// </summary>
		string ReadReply() {
			string[] lines;
			do {
				bytesRead = SiteEditForm.ReceiveBytes(controlSocket, buffer, buffer.Length, SocketFlags.None, 1007, 986);
				replyText = TunnelResponse.ConcatenatePair(replyText, PlatformHelper.ShellNative.DecodeBytes(encoding, buffer, 0, bytesRead, 618, 524), 566, 539);
			} while (bytesRead >= buffer.Length);

			lines = ItemMatcher.SplitText(replyText, new char[] { '\n' }, 229, 214);

			if (AsyncWebRequestState.GetTextLength(replyText, 439, 501) > 2)
				replyText = lines[lines.Length - 2];
			else
				replyText = lines[0];

			if (replyText.Substring(3, 1).Equals(IconHelper.DecodeStringA(523395189, 7)))
				return replyText;

			return ReadReply();
		}

		/// <summary>
		/// Encodes a command, sends it to the command channel and reads the reply
		/// </summary>
		void SendCommand(string command) {
			byte[] data = {};

			command = ControlSizer.Ⴈ(command);

			data = MainForm.EncodeText(CookieStore.Ⴈ(729, 700),
									   ProfileManagerForm.StringToChars(
										  TunnelResponse.ConcatenatePair(command, CategoryController.DecodeString(1952354686, 8), 633, 596),
										  373,
										  340),
									   98,
									   6);
			controlSocket.Send(data, data.Length, SocketFlags.None);

			ReadResponse();
		}

		/// <summary>
		/// Creates a socket for incoming PASV connections
		/// </summary>
		Socket CreateDataSocket() {
			int[] parts = new int[6];

			// A listing or a new upload names no file the server can size, so a refused size
			// query leaves the length as it was.
			try {
				FileDownloader.SetContentLength(this, GetFileSize(UserSettings.GetLocalPath(ConnectionSettingsControl.GetRequestUri(this, 537, 615), 781, 787)), 567, 566);
			} catch (IOException) {
			}

			// Let the server know that we want a passive connection
			SendCommand(IconHelper.DecodeStringB(604083279, 5));

			// 227 code is expected
			if (replyCode != 227)
				throw new IOException(DragDropOverlayForm.SubstringFrom(replyMessage, 4, 660, 715));

			int start = Helpers.IndexOfChar(replyMessage, '(', 813, 784);
			int end = Helpers.IndexOfChar(replyMessage, ')', 712, 757);
			string text = MainMenuView.ExtractText(replyMessage, start + 1, end - start - 1, 561, 552);

			// Collect 1,2,3,4,p1,p2 from the ftp server response
			int length = AsyncWebRequestState.GetTextLength(text, 126, 60);
			int partIndex = 0;
			string number = MessageDialog.DecryptString(299653653, 2);

			for (int i = 0; i < length && partIndex <= 6; i++) {
				char ch = NavigatorPanel.ParseChar(MainMenuView.ExtractText(text, i, 1, 714, 723), 727, 687);
				if (SettingsStore2.IsDigitChar(ch, 508, 406))
					number = FileSelectorPanel.Combine(number, ch, 818, 800);
				else if (ch != ',')
					throw new IOException(TunnelResponse.ConcatenatePair(FlatStyler.DecodeString(1343916292, 4), replyMessage, 522, 551));

				if (ch == ',' || i + 1 == length) {
					try {
						parts[partIndex++] = ItemTracker.ႨႳ(number, 992, 1008);
						number = MessageDialog.DecryptString(299653655, 0);
					} catch (Exception) {
						throw new IOException(TunnelResponse.ConcatenatePair(FlatStyler.DecodeString(1343916292, 4), replyMessage, 683, 646));
					}
				}
			}

			string address = string.Concat(new object[] {
				parts[0],
				MenuController.GetPooledString(1057607961, 0),
				parts[1],
				MenuController.GetPooledString(1057607962, 3),
				parts[2],
				MenuController.GetPooledString(1057607965, 4),
				parts[3]
			});
			int dataPort = (parts[4] << 8) + parts[5];

			Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			IPEndPoint endPoint = new IPEndPoint(Dns.Resolve(address).AddressList[0], dataPort);
			try {
				socket.Connect(endPoint);
			} catch( Exception ) {
				throw new IOException(AboutForm.DecodeString(2059392612, 4));
			}

			return socket;
		}

		//
		// Accessor Routines
		//
		public Socket GetDataSocket() {
			return DataSocket;
		}

		public override void Abort() {
			Close();					// close connections
		}

		public override WebResponse GetResponse() {
			if (!isConnected)
				Connect();

			SetTransferType(true);
			DataSocket = CreateDataSocket();

			if (ResumeOffset > -1L) {
				SendCommand(FileSelectorPanel.Combine(MessageDialog.DecryptString(299654543, 8), ResumeOffset, 838, 852));
				if (replyCode == 350)
					FileDownloader.SetContentLength(this, MenuCommandHandler.GetContentLength(this, 648, 753) - ResumeOffset, 931, 930);
			}

			SendCommand(TunnelResponse.ConcatenatePair(IconHelper.DecodeStringA(523395715, 1), UserSettings.GetLocalPath(TargetUri, 959, 929), 744, 709));

			if (replyCode != 150 && replyCode != 125)
				throw new WebException(replyMessage.Substring(4));

			return new TunnelResponse(this);
		}

	}
}
