/*
 * Holds the pieces of one download entry and works out a name hint for its saved file. The
 * constructor stores six strings and calls setFileExtensionInfo, which keeps either an extension
 * tagged "E:" or a full file name tagged "F:" in fileExtension. GetTrimmedPath reads the extension
 * back, and BuildText turns the tag into the text passed on with the download, writing full names
 * out as decimal bytes. GetNeededFileExtension and getUnicodeEncodedByteString are the static
 * helpers behind those two steps.
 */
using System;
using System.Windows.Forms;
using System.Text;

namespace Downloader
{
	public partial class ResourceLocator
	{
		public string Root;
		public string Address;
		public string Token;
		public string Title;
		public string Label;
		public string Path;
		// Read by SyncList.ContainsName and ToStringPairs; nothing in this version fills them.
		public string i;
		public string j;

		// 文件的扩展名或完整文件名（null或者以“E:”开头表示扩展名，其他情况表示完整文件名）。
		// 可能为”flv“、”mp3“、”wmv“、”exe“等等，用来类显存生成文件名。
		// 因为fileExtension有可能是文件名，所以字段起名为fileExtension，而不是fileExtensionOrFilename
		private string fileExtension;

		public ResourceLocator(string url,string referer,string cookie,string info,string size,string contentType)
		{
			this.Root=url;
			this.Address=referer;
			this.Token=cookie;
			this.Title=info;
			this.Label=size;
			this.Path=contentType;

			// The hint is derived from the url and content type here; a later
			// setFileExtensionInfo(filename) call replaces it with a full name.
			setFileExtensionInfo(url, contentType);
		}

		public void setFileExtensionInfo(string url, string contentType)
		{
			string filename=UrlPaths.GetDecodedName(url,'/');
			
			if(contentType==null||contentType.Equals(""))
			{
				if(filename!=null)
				{
					// 这里的处理依赖于URL的规则变化。视频共享网站的规则要经常变动，如果规则的变动是下载失败的主要原因，就需要注意在这里进行处理
					if(filename.Equals("videoplayback")||filename.Equals("get_video"))
					{
						// An empty content type with the name "videoplayback" or "get_video" is
						// treated as "video/flv", which gives "E:flv" when the name carries no
						// extension of its own.
						contentType="video/flv";
					}
				}
			}

			string ext = GetNeededFileExtension(filename,contentType);
			// Null when no extension is needed, and then GetTrimmedPath also returns null, as does
			// BuildText unless a header is appended.
			fileExtension=(ext==null)?null:("E:"+ext);
		}

		public void setFileExtensionInfo(string filename)
		{
			fileExtension=(filename==null)?null:("F:"+filename);
		}

		public string GetTrimmedPath()
		{
			if(fileExtension==null)
				return null;

			if(fileExtension.StartsWith("E:"))
				return fileExtension.Substring("E:".Length);
			else
				return UrlPaths.GetFileExtension(fileExtension);
		}

		/// <summary>
		/// 当某个文件需要用完整文件名进行下载的时候，这个字段会以字符串的形式告诉DAM该文件
		/// 的完整文件名。为了支持中文等字符，这里把文件名按 Unicode（UTF-16）编码成字节串
		/// </summary>
		/// <param name="mi">上下文中的MediaInfo对象</param>
		/// <returns>可供DAM调用的字符串参数（“E:flv”等，F和E的含义表示是文件名还是文件扩展名；有 UserAgent 时追加“A:”字段。可能返回null，调用过的程序
		/// 必须检查返回值是否为null）</returns>
		public string BuildText(MediaLink mi)
		{
			string downInfo=null;

			if(fileExtension==null||fileExtension.StartsWith("E:"))
			{
				downInfo=fileExtension;
			}
			else
			{
				// Full names go out as byte numbers, so "F:A" becomes "F:65 0".
				downInfo="F:"+getUnicodeEncodedByteString(fileExtension.Substring("F:".Length));
			}

			// UserAgent字段为DAM自用字段，该程序取得后就直接传给DAM使用
			if(mi.Header!=null&&!mi.Header.Equals(""))
			{
				string sepChar=""+(char)7;
				// The separator (the control character with code 7) is added only when something
				// comes before it; with no name hint the result is just "A:" plus the header.
				downInfo=downInfo+((downInfo==null)?"":sepChar)+"A:"+mi.Header;
			}
			
			return downInfo;
		}

		/// <summary>
		/// The extension a file name still needs: none when the name already has one, otherwise the
		/// subtype of the content type ("video/x-flv" gives "flv"), or null when there is none.
		/// </summary>
		public static string GetNeededFileExtension(string filename,string contentType)
		{
			if(filename==null||UrlPaths.HasFileExtension(filename)||contentType==null)
				return null;
			int slash=contentType.IndexOf('/');
			if(slash==-1)
				return null;
			// Example: "video/x-flv; charset=x" gives "x-flv" and then "flv"; "text/" leaves ""
			// and so returns null.
			string ext=contentType.Substring(slash+1).Split(';')[0].Trim();
			if(ext.StartsWith("x-"))
				ext=ext.Substring(2);
			return ext.Equals("")?null:ext;
		}

		public static string getUnicodeEncodedByteString(string str)
		{
			Encoding enc = new UnicodeEncoding();
			byte[] unicodeBytes=enc.GetBytes(str);

			StringBuilder sb=new StringBuilder("");
			foreach(byte bt in unicodeBytes)
			{
				sb.Append(bt.ToString());
				sb.Append(' ');
			}

			// Encodes as UTF-16 little-endian, two numbers per character, so "A" gives "65 0";
			// TrimEnd drops the last space, and an empty string gives "".
			return(sb.ToString().TrimEnd());
		}

		
	}
}
