/*
 * Keeps every download in one of two ordered lists, incomplete and completed, with a separate list
 * tracking downloads that are currently running. Status changes made through add, update, remove
 * and clear keep each download's status field matched to the list that holds it. Downloads leaving
 * the store are set to Unknown. The other methods answer queries by status, URL, file name or
 * category, pick out scheduled work, and reorder the incomplete list, whose order the list view
 * shows. Some methods lock on the store instance; the rest do not.
 */
using System;
using System.Collections;

using Velrinia.Application.DownloadAcceleratorManager.Model;
using Velrinia.Application.DownloadAcceleratorManager.View;

namespace Velrinia.Application.DownloadAcceleratorManager.Model
{
	public class DownloadStore
	{
        /// <summary>
        /// incompleteDownloads holds every non-completed status in user-visible order;
        /// completedDownloads holds only Completed downloads.
        /// </summary>
        public System.Collections.ArrayList incompleteDownloads;
        public System.Collections.ArrayList completedDownloads;

        /// <summary>
        /// Populated only when a download moves to Downloading, and drained by update when it
        /// leaves that state.
        /// </summary>
        public System.Collections.ArrayList runningDownloads;

		public DownloadStore()
		{
            this.incompleteDownloads = new System.Collections.ArrayList();
            this.completedDownloads = new System.Collections.ArrayList();

            this.runningDownloads = new System.Collections.ArrayList();
		}


        /// <summary>
        /// Appends only downloads with the scheduled flag set; a null source adds nothing.
        /// </summary>
        private void filterAndAddScheduled(System.Collections.ArrayList sdls, System.Collections.ICollection dls)
        {
            if(dls != null)
            {
                foreach(Download d in dls)
                {
                    if(d.scheduled)
                    {
                        sdls.Add(d);
                    }
                }
            }
        }


        /// <summary>
        /// Returns the scheduled incomplete downloads of any status. If none are scheduled, it
        /// returns every incomplete download instead, so an empty schedule applies to the whole
        /// queue.
        /// </summary>
        public System.Collections.ArrayList getStartScheduled()
        {
            System.Collections.ArrayList scheduled = new System.Collections.ArrayList();
            this.filterAndAddScheduled(scheduled, this.incompleteDownloads);

            if(scheduled.Count == 0)
            {
                scheduled.AddRange(this.incompleteDownloads);
            }

            return scheduled;
        }

		/// <summary>
		/// Stopping uses the same set that starting does.
		/// </summary>
		public System.Collections.ArrayList getStopScheduled()
        {
            return this.getStartScheduled();
        }


        /// <summary>
        /// Linear scan; returns on the first match.
        /// </summary>
        public static bool contains(Download[] dList, Download.Status status)
        {
            foreach(Download d in dList)
            {
                if(d.status == status)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Searches incomplete downloads before completed ones, so the first exact URL match in
        /// that order wins. Returns null when there is no match.
        /// </summary>
        public Download getDownload(string downloadUrl)
        {
            lock(this)
            {
                foreach(System.Collections.ArrayList dList in new System.Collections.ArrayList[] { this.incompleteDownloads, this.completedDownloads})
                {
                    foreach(Download d in dList)
                    {
                        if(d.url.Equals(downloadUrl))
                        {
                            return d;
                        }
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// The main category chooses which lists are combined; AllDownloads puts completed entries
        /// first. An unknown category value throws.
        /// </summary>
        public System.Collections.ArrayList queryDownloads(Velrinia.Application.DownloadAcceleratorManager.View.CategoryTreeView.MainCategory mainCat, Category subCat)
        {
            lock(this)
            {
                System.Collections.ArrayList ret = new System.Collections.ArrayList();

                switch(mainCat)
                {
                    case Velrinia.Application.DownloadAcceleratorManager.View.CategoryTreeView.MainCategory.AllDownloads:
                        ret.AddRange(this.completedDownloads);
                        ret.AddRange(this.incompleteDownloads);
                        break;
                    case Velrinia.Application.DownloadAcceleratorManager.View.CategoryTreeView.MainCategory.Finished:
                        ret.AddRange(this.completedDownloads);
                        break;
                    case Velrinia.Application.DownloadAcceleratorManager.View.CategoryTreeView.MainCategory.Unfinished:
                    case Velrinia.Application.DownloadAcceleratorManager.View.CategoryTreeView.MainCategory.OrderOfDownloads:
                        ret.AddRange(this.incompleteDownloads);
                        break;
                    default:
                        throw new System.Exception("Unhandled main category.");
                }


                // With a subcategory, only downloads whose file name belongs to it are returned,
                // as a new list. A null subcategory returns the unfiltered result.
                if(subCat != null)
                {
                    System.Collections.ArrayList dl = new System.Collections.ArrayList();
                    foreach(Download d in ret)
                    {
                        if(CategoryList.belongToCategory(d.fileName, subCat))
                        {
                            dl.Add(d);
                        }
                    }


                    ret.Clear();
                    return dl;
                }

                return ret;
            }
        }


        /// <summary>
        /// Completed returns the live completed list itself, so callers can see later changes to
        /// it. Other statuses return a new filtered list in queue order.
        /// </summary>
        public System.Collections.ArrayList getDownloads(Download.Status status)
        {
            if(status == Download.Status.Completed) return this.completedDownloads;

            System.Collections.ArrayList downloads = new System.Collections.ArrayList();

            foreach(Download d in this.incompleteDownloads)
            {
                if(d.status == status)
                {
                    downloads.Add(d);
                }
            }

            return downloads;
        }

		/// <summary>
		/// Returns null, not an empty list, when the store holds nothing. Otherwise completed
		/// downloads come first.
		/// </summary>
		public System.Collections.ArrayList getAll()
		{
            lock(this)
            {
                int count1 = this.incompleteDownloads.Count;
                int count2 = this.completedDownloads.Count;

			    int totalCount = count1+count2;

			    if(totalCount == 0) return null;

			    System.Collections.ArrayList downloads = new System.Collections.ArrayList();

                downloads.AddRange(this.completedDownloads);
                downloads.AddRange(this.incompleteDownloads);

                return downloads;
            }
		}


        /// <summary>
        /// Sets the status and appends to the list that matches it. Neither main list is checked
        /// for duplicates; only the running list is.
        /// </summary>
        public void add(Download.Status status, Download download)
        {
            if(status == Download.Status.Downloading)
            {
                if(!this.runningDownloads.Contains(download))
                {
                    this.runningDownloads.Add(download);
                }
            }

            download.status = status;

            if(status == Download.Status.Completed)
            {
                this.completedDownloads.Add(download);
                return;
            }

            this.incompleteDownloads.Add(download);
        }

        /// <summary>
        /// For Completed, takes the oldest entry in the completed list. Otherwise takes the first
        /// incomplete download with that status. The removed download is set to Unknown, and null
        /// means nothing matched.
        /// </summary>
        public Download remove(Download.Status status)
        {
            System.Collections.ArrayList dList = this.incompleteDownloads;
            int index = -1;

            if(status == Download.Status.Completed)
            {
                dList = this.completedDownloads;
                if(dList.Count > 0) index = 0;
            }
            else
            {
                for(int i=0; i < this.incompleteDownloads.Count; i++)
                {
                    if( ((Download) this.incompleteDownloads[i]).status == status)
                    {
                        index = i;
                        break;
                    }
                }
            }

            if(index != -1)
            {
                Download d = (Download) dList[index];
                d.status = Download.Status.Unknown;
                            
                dList.RemoveAt(index);

                return d;
            }

            return null;
        }

        /// <summary>
        /// The list is chosen from the download's current status, so that status must still match
        /// where it is stored.
        /// </summary>
        public void remove(Download download)
        {
            lock(this)
            {
                System.Collections.ArrayList dList = (download.status == Download.Status.Completed) ? this.completedDownloads : this.incompleteDownloads;

                dList.Remove(download);

                download.status = Download.Status.Unknown;
            }
        }

        /// <summary>
        /// Takes care of moving downloads between pools based on the status.
        /// </summary>
        /// <param name="download"></param>
        /// <param name="status"></param>
        public void update(Download download, Download.Status status)
        {
            // A request for the current status changes nothing, including the running list.
            if(download.status == status) return;


            if(status == Download.Status.Downloading)
            {
                if(!this.runningDownloads.Contains(download))
                {
                    this.runningDownloads.Add(download);
                }
            }
            else
            {
                this.runningDownloads.Remove(download);
            }


            // A move to Completed takes the download out of the incomplete list and into the
            // completed list. Because its status is now Completed, the next block also runs,
            // removes it and appends it again, so it ends up last in the completed list.
            if(status == Download.Status.Completed)
            {
                this.incompleteDownloads.Remove(download);
                download.status = Download.Status.Completed;
                this.add(status, download);
            }

            // A download leaving Completed is appended to the end of the incomplete list by add.
            if(download.status == Download.Status.Completed)
            {
                this.completedDownloads.Remove(download);
                download.status = status;
                this.add(status, download);
            }

            // Between two incomplete statuses only the field changes, and the download keeps its
            // place in the queue.
            download.status = status;
        }



        /// <summary>
        /// Like remove(status) but leaves the store unchanged; returns null when nothing matches.
        /// </summary>
        public Download peek(Download.Status status)
        {
            if(status == Download.Status.Completed)
            {
                if(this.completedDownloads.Count > 0)
                {
                    return (Download) this.completedDownloads[0];
                }

                return null;
            }

            foreach(Download d in this.incompleteDownloads)
            {
                if(d.status == status)
                {
                    return d;
                }
            }

            return null;
        }

        public void clear(Download.Status status)
        {
            if(status == Download.Status.Completed)
            {
                this.completedDownloads.Clear();
            }
            else
            {
                // Iterates a copy, because removing from an ArrayList while enumerating it would
                // throw.
                foreach(Download d in new System.Collections.ArrayList(this.incompleteDownloads))
                {
                    if(d.status == status)
                    {
                        d.status = Download.Status.Unknown;
                        this.incompleteDownloads.Remove(d);
                    }
                }
            }
        }

        /// <summary>
        /// Completed is read from the list size; other statuses are counted by scanning the
        /// incomplete list.
        /// </summary>
        public int count(Download.Status status)
        {
            if(status == Download.Status.Completed)
            {
                return this.completedDownloads.Count;
            }

            int count = 0;

            foreach(Download d in this.incompleteDownloads)
            {
                if(d.status == status)
                {
                    count++;
                }
            }


            return count;
        }


        /// <summary>
        /// Scheduled paused downloads are ignored, which matches what handleResumeAllEvent would
        /// resume.
        /// </summary>
        public bool containsPausedDownload()
        {
            foreach(Download d in this.incompleteDownloads)
            {
                if(d.status == Download.Status.Paused && !d.scheduled)
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// True if either list has entries.
        /// </summary>
        public bool containsIncompleteDownload()
        {
            lock(this)
            {
                return this.incompleteDownloads.Count > 0 || this.runningDownloads.Count > 0;
            }
        }

        public bool containsRunningDownload()
        {
            lock(this)
            {
                int count = this.runningDownloads.Count;

                return count > 0;
            }
        }

        public bool containsRunningOrQueuedDownload()
        {
            lock(this)
            {
                return this.runningDownloads.Count > 0 || this.count(Download.Status.Queued)>0;
            }
        }

        /// <summary>
        /// A non-null url matches by URL; otherwise the file name is used. Entries whose compared
        /// field is null are skipped. With both arguments null, nothing can match.
        /// </summary>
        public Download getExistingDownload(string url, string filename, bool isCompleted)
        {
            System.Collections.ArrayList downloads = isCompleted?this.completedDownloads:this.incompleteDownloads;

            bool byUrl = url != null;
            string tmp = byUrl?url:filename;

            foreach(Download d in downloads)
            {
                string s = byUrl?d.url:d.fileName;

                if(s!=null)
                {
                    if(s.Equals(tmp))
                    {
                        return d;
                    }
                }
            }

            return null;
        }


        /// <summary>
        /// To top or bottom, the item is removed and reinserted, shifting the others: moving C in
        /// [A,B,C,D] to the top gives [C,A,B,D]. A single step swaps with the neighbour: moving C
        /// up one gives [A,C,B,D].
        /// </summary>
        private void moveIncompleteDownload(int index, int moveToIndex, bool moveToTopOrBottom)
        {
            Object tmp;

            if(moveToTopOrBottom)
            {
                tmp = this.incompleteDownloads[index];
                this.incompleteDownloads.RemoveAt(index);
                this.incompleteDownloads.Insert(moveToIndex, tmp);
            }
            else
            {
                tmp = this.incompleteDownloads[moveToIndex];
                this.incompleteDownloads[moveToIndex] = this.incompleteDownloads[index];
                this.incompleteDownloads[index] = tmp;
            }
        }
        /// <summary>
        /// Returns the item's new index, or the index passed in unchanged when it is 0 or out of
        /// range.
        /// </summary>
        public int moveUpIncompleteDownload(int index, bool moveToTop)
        {
            // can't move up if item is already at top or if it doesn't exist
            if(index <= 0 || index > this.incompleteDownloads.Count-1)
            {
                return index;
            }

            int newIndex = moveToTop?0:index-1;

            this.moveIncompleteDownload(index, newIndex, moveToTop);

            return newIndex;
        }


        /// <summary>
        /// The last index and out-of-range indexes come back unchanged. Moving B in [A,B,C,D] to
        /// the bottom removes it, then inserts it at index 3 of the shortened list, giving
        /// [A,C,D,B].
        /// </summary>
        public int moveDownIncompleteDownload(int index, bool moveToBottom)
        {
            // can't move down if item is already at bottom or if it doesn't exist
            if(index < 0 || index >= this.incompleteDownloads.Count-1)
            {
                return index;
            }

            int newIndex = moveToBottom?this.incompleteDownloads.Count-1:index+1;

            this.moveIncompleteDownload(index, newIndex, moveToBottom);

            return newIndex;
        }
	}
}
