using System.Collections;
using System.Text;

namespace Downloader
{
  public partial class DownloadQueue
  {
    protected partial class DownloadWorker
    {
      /// <summary>
      /// Pages shorter than this many bytes are not scanned for a title.
      /// </summary>
      private const int MinPageLength = 5120;

      public static readonly char[] spaceChars = { '\r', '\n', ' ', '\t' };

      /// <summary>
      /// Scans raw page bytes for the title element and the meta tags, then decodes the title
      /// with the page's declared charset or language (ResolveEncoding). Returns null for short
      /// pages, or when no meta whose first word starts with 'n' was met. Taken from the readable
      /// twin's page-title reader.
      /// </summary>
      static string ParseLink(ref ArrayList data)
      {
        if (data.Count < MinPageLength)
          return null;

        int titleStart = -1;
        bool titleFound = false;
        bool nameFound = false;
        byte[] title = null;
        string charset = null;
        string language = null;

        for (int i = 0; i < data.Count; i++)
        {
          if (titleFound && nameFound && charset != null && language != null)
            break;

          // '<'
          if ((byte)data[i] != 60)
            continue;

          if (!titleFound)
          {
            if (titleStart != -1)
            {
              // The first closing tag after the title start ends the title.
              if (i + 1 < data.Count && (byte)data[i + 1] == 47)
              {
                int length = i - titleStart;
                title = new byte[length];
                for (int j = 0; j < length; j++)
                  title[j] = (byte)data[titleStart + j];
                titleFound = true;
                continue;
              }
            }
            // "title" or "TITLE"
            else if (i + 7 < data.Count
              && (((byte)data[i + 1] == 116 && (byte)data[i + 2] == 105 && (byte)data[i + 3] == 116 && (byte)data[i + 4] == 108 && (byte)data[i + 5] == 101)
                || ((byte)data[i + 1] == 84 && (byte)data[i + 2] == 73 && (byte)data[i + 3] == 84 && (byte)data[i + 4] == 76 && (byte)data[i + 5] == 69)))
            {
              titleStart = i + 7;
              continue;
            }
          }

          // "meta" or "META"
          if (i + 15 < data.Count
            && (((byte)data[i + 1] == 109 && (byte)data[i + 2] == 101 && (byte)data[i + 3] == 116 && (byte)data[i + 4] == 97)
              || ((byte)data[i + 1] == 77 && (byte)data[i + 2] == 69 && (byte)data[i + 3] == 84 && (byte)data[i + 4] == 65)))
          {
            int j = i + 5;
            SplitCookieHeader(ref data, ref j, spaceChars);

            // 'n'
            if (!nameFound && j < data.Count && (byte)data[j] == 110)
            {
              nameFound = true;
            }
            // "charset" or "CHARSET"
            else if (j + 7 < data.Count
              && (((byte)data[j] == 99 && (byte)data[j + 1] == 104 && (byte)data[j + 3] == 114 && (byte)data[j + 4] == 115 && (byte)data[j + 6] == 116)
                || ((byte)data[j] == 67 && (byte)data[j + 1] == 72 && (byte)data[j + 3] == 82 && (byte)data[j + 4] == 83 && (byte)data[j + 6] == 84)))
            {
              string rest = ReadTag(ref data, j + 7);
              if (!rest.Equals(""))
                charset = rest.Trim(new char[] { '=', '\'', '"', '/', ' ', '\r', '\n', '\t' });
            }
            // "http-equiv" or "HTTP-EQUIV"
            else if (j + 5 < data.Count
              && (((byte)data[j] == 104 && (byte)data[j + 2] == 116 && (byte)data[j + 3] == 112 && (byte)data[j + 5] == 101)
                || ((byte)data[j] == 72 && (byte)data[j + 2] == 84 && (byte)data[j + 3] == 80 && (byte)data[j + 5] == 69)))
            {
              string rest = ReadTag(ref data, j + 10);
              string lower = rest.ToLower();
              int at = lower.IndexOf("charset=");
              if (at != -1)
                charset = rest.Substring(at + 8).Trim(new char[] { '\'', '"', '/', ' ', '\r', '\n', '\t' });
              else
              {
                at = lower.IndexOf("content=");
                if (at != -1 && lower.IndexOf("content-language") != -1)
                  language = rest.Substring(at + 8).Trim(new char[] { '\'', '"', '/', ' ', '\r', '\n', '\t' });
              }
            }
          }
        }

        if (!nameFound || title == null)
          return null;

        return ResolveEncoding(charset, language).GetString(title);
      }

      /// <summary>
      /// The text of a tag from start up to its closing '&gt;'.
      /// </summary>
      static string ReadTag(ref ArrayList data, int start)
      {
        StringBuilder text = new StringBuilder();
        for (int k = start; k < data.Count && (byte)data[k] != '>'; k++)
          text.Append((char)(byte)data[k]);
        return text.ToString();
      }
    }
  }
}
