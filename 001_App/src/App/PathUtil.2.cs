namespace App
{
  using System.IO;
  using System.Net;
  using System.Threading;
  using System.Windows.Forms;

  public partial class PathUtil
  {
    internal static string GetContentType(WebResponse response, int key, int check)
    {
      return response.ContentType;
    }

    internal static bool WaitForHandle(WaitHandle handle, int key, int check)
    {
      return handle.WaitOne();
    }

    internal static void WriteBuffer(
      Stream stream,
      byte[] buffer,
      int offset,
      int count,
      int key,
      int check)
    {
      stream.Write(buffer, offset, count);
    }

    internal static void AddNodes(
      TreeNodeCollection collection,
      TreeNode[] nodes,
      int key,
      int check)
    {
      collection.AddRange(nodes);
    }
  }
}
