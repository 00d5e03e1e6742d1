/*
 * Keeps a list of MediaLink objects that several threads can share, backed by a synchronized
 * ArrayList. Each method locks the list's SyncRoot, so multi-step work such as Pop or a search
 * runs as one step against other callers using that lock. Items hands out the underlying list
 * itself, so code enumerating it should lock SyncRoot too. Lookups match on Details.i or
 * Item.Kind, and ToStringPairs flattens the Details.i and Details.j values into one array.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using Microsoft.Win32;
using System.Management;

namespace Downloader
{
   public partial class SyncList
   {
      private ArrayList list;
      public System.Collections.ArrayList Items
      {
         get
         {
            return list;
         }
      }
      public SyncList()
      {
         list = System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList());
      }
      public void Add(MediaLink item)
      {
         lock (list.SyncRoot)
         {
            list.Add(item);
         }
      }
      public void RemoveAt(int index)
      {
         lock (list.SyncRoot)
         {
            list.RemoveAt(index);
         }
      }
      public void Remove(MediaLink item)
      {
         lock (list.SyncRoot)
         {
            list.Remove(item);
         }
      }
      /// <summary>
      /// Removes and returns the last item, so the list behaves as a stack; on an empty list the
      /// index is -1 and the indexer throws.
      /// </summary>
      public MediaLink Pop()
      {
         lock (list.SyncRoot)
         {
            int index = list.Count - 1;
            MediaLink result = (MediaLink)list[index];
            list.RemoveAt(index);
            return result;
         }
      }
      public void Clear()
      {
         lock (list.SyncRoot)
         {
            list.Clear();
         }
      }
      public int GetCount()
      {
         lock (list.SyncRoot)
         {
            return list.Count;
         }
      }
      /// <summary>
      /// A null name makes every entry skip, so the result is false; entries without Details never
      /// match.
      /// </summary>
      public bool ContainsName(string name)
      {
         lock (list.SyncRoot)
         {
            foreach (MediaLink link in list)
            {
               if (name == null)
                  continue;
               if (link.Details == null)
                  continue;
               if (name != link.Details.i)
                  continue;
               return true;
            }

            return false;
         }
      }
      /// <summary>
      /// Scans from the end and compares references, so it returns the last position of that exact
      /// object, or -1.
      /// </summary>
      public int IndexOf(MediaLink item)
      {
         lock (list.SyncRoot)
         {
            int index = list.Count - 1;
            while (index >= 0)
            {
               MediaLink current = list[index] as MediaLink;
               if (current == item)
               {
                  return index;
               }
               index--;
            }
            return -1;
         }
      }
      /// <summary>
      /// Walks backwards from start toward 0 for a link whose Item.Kind equals state; start 5 on
      /// three items gives -1, as does a negative start.
      /// </summary>
      public int FindIndexFrom(LoadState state, int start)
      {
         lock (list.SyncRoot)
         {
            if (start >= list.Count)
               return -1;
            for (int index = start; index >= 0; index--)
            {
               MediaLink link = list[index] as MediaLink;
               if (link == null)
                  continue;
               if (link.Item == null)
                  continue;
               if (link.Item.Kind != state)
                  continue;
               return index;
            }
            return -1;
         }
      }
      public string[] ToStringPairs()
      {
         lock (list.SyncRoot)
         {
            // An empty list yields null rather than an empty array.
            if (list.Count == 0)
               return null;
            // Two slots per item plus two leading slots left null; three items give 8 entries,
            // item 2 filling slots 6 and 7.
            string[] result = new String[list.Count * 2 + 2];
            int count = list.Count;
            int index = 0;
            while (index < count)
            {
               MediaLink link = (MediaLink)list[index];
               result[index * 2 + 2] = link.Details.i;
               result[index * 2 + 3] = link.Details.j;
               index++;
            }
            return result;
         }
      }
   }
}
