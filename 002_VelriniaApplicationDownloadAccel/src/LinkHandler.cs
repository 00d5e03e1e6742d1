using System;
using System.IO;
using System.Text;

namespace Velrinia.Application.DownloadAcceleratorManager
{
    /// <summary>
    /// Hands links to the main program. Each call writes one link file "dam*.in" into the folder
    /// that the main program's link monitor scans (local application data with "Low" appended).
    /// The first line is the link type ("0" one link, "2" links from the media grabber); then each
    /// link is a block of "Url=", "Info=", "Referer=", "Cookie=", "Size=", "Ext=" lines ended by a
    /// blank line. Null values are left out. The monitor reads the file, deletes it and adds the
    /// download (one link) or opens its list of links from the media grabber.
    /// </summary>
    public partial class LinkHandler
    {
        public static readonly string LinkFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "Low";

        const string TypeSingle = "0";
        const string TypeMediaGrabber = "2";

        public static bool handleLinkForMediaGrabber(string url, string info, string referer, string cookie, string size, string ext)
        {
            return writeLinkFile(TypeSingle, new string[] { url, info, referer, cookie, size, ext });
        }

        /// <summary>
        /// Six strings per link (url, info, referer, cookie, size, ext); a link without url is
        /// left out, so six nulls give a file with no link, which opens the empty list.
        /// </summary>
        public static bool handleLinksStringArrayForMediaGrabber(string[] links)
        {
            return writeLinkFile(TypeMediaGrabber, links);
        }

        static readonly string[] keys = { "Url", "Info", "Referer", "Cookie", "Size", "Ext" };

        static bool writeLinkFile(string type, string[] links)
        {
            StringBuilder text = new StringBuilder();
            text.Append(type).Append("\r\n");
            for (int i = 0; links != null && i + 5 < links.Length; i += 6)
            {
                if (links[i] == null)
                    continue;
                for (int k = 0; k < 6; k++)
                {
                    if (links[i + k] != null)
                        text.Append(keys[k]).Append('=').Append(links[i + k]).Append("\r\n");
                }
                text.Append("\r\n");
            }
            try
            {
                Directory.CreateDirectory(LinkFolder);
                string path = Path.Combine(LinkFolder, "dam" + Guid.NewGuid().ToString("N") + ".in");
                // Opened without sharing, so the monitor cannot read the file before it is complete.
                using (StreamWriter writer = new StreamWriter(new FileStream(path, FileMode.CreateNew, FileAccess.Write, FileShare.None)))
                    writer.Write(text.ToString());
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
