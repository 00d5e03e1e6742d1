/*
 * Paints a download's progress as a custom bar. For each segment of a DownloadTask it fills a span
 * and draws a marker line, whose x position the static helpers precompute into that segment's
 * Retries field. UpdateSegments should run before a repaint so the markers reflect the latest byte
 * counts.
 */
using System;
using System.Net;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace App.Settings
{
	public class ProgressBar2 : UserControl
	{
		private DownloadTask task;
		private System.ComponentModel.Container components = null;

		public ProgressBar2(DownloadTask task)
		{
			this.task = task;

			this.InitializeComponent();

			// These three styles together make the control draw only in OnPaint through an
			// off-screen buffer, which avoids flicker.
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.DoubleBuffer, true);
		}

		public static void ComputeSegmentWidth(DownloadProgress progress, DownloadTask task)
		{
			// With TotalBytes of -1 the segment's marker is left unchanged.
			if(task.TotalBytes == -1)
				return;
			// Maps received plus skipped bytes onto 0..425, the width set in InitializeComponent.
			// For example, 100 + 100 of 1000 bytes gives 85.
			progress.Retries = (short) ((progress.ReceivedBytes + progress.SkippedBytes) * 425L / task.TotalBytes);
		}

		public static void UpdateSegments(DownloadTask task)
		{
			if(task.TotalBytes == -1)
				return;
			foreach(DownloadProgress progress in task.Segments)
				ComputeSegmentWidth(progress, task);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// Any exception while drawing is swallowed, so painting never throws.
			try
			{
				int start = 0;
				if(this.task.State == DownloadTask.TaskState.Downloading)
				{
					foreach(DownloadProgress progress in this.task.Segments)
					{
						// Span position and width scale with the current Width, while the marker
						// uses the precomputed Retries.
						start = (int) (progress.ReceivedBytes * this.Width / this.task.TotalBytes);
						int width = (int) (progress.SkippedBytes * this.Width / this.task.TotalBytes);

						e.Graphics.FillRectangle(MainMenuView.GetHighlightBrush(784, 802), start, 0, width + 1, this.Height - 1);
						e.Graphics.DrawLine(ToolbarClickHandler.GetRedPen(490, 486), progress.Retries, 0, progress.Retries, this.Height - 1);
					}
				}
				else
					e.Graphics.FillRectangle(Brushes.Blue, 0, 0, this.Width - 1, this.Height - 1);
 
				// The gray border is drawn in every state.
				e.Graphics.DrawRectangle(Pens.Gray, 0, 0, this.Width - 1, this.Height - 1);
			}
			catch{}
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.BackColor = DownloadListController.PickColor(170, 177);
			this.Name = SettingsPanel.DecodeString(459483145, 0);
			this.Size = new System.Drawing.Size(425, 13);
		}

		#endregion

		/// <summary>
		/// Sets Pipelined only when key2 XOR key1 equals 126, and otherwise does nothing.
		/// </summary>
		internal static void SetPipelined(HttpWebRequest request, bool value, int key1, int key2)
		{
			if((key2 ^ key1) == 126)
				request.Pipelined = value;
		}

		/// <summary>
		/// Returns Checked or Enabled depending on key2 XOR key1, and false for any other result.
		/// </summary>
		internal static bool ReadMenuItemFlag(MenuItem item, int key1, int key2)
		{
			{
				if((key2 ^ key1) == 73)
					return item.Checked;
				if((key2 ^ key1) == 74)
					return item.Enabled;
			}
			return false;
		}

		/// <summary>
		/// Copies the field's initial data into the array only when key2 XOR key1 equals 112.
		/// </summary>
		internal static void InitializeFromHandle(Array array, RuntimeFieldHandle handle, int key1, int key2)
		{
			if((key2 ^ key1) == 112)
				RuntimeHelpers.InitializeArray(array, handle);
		}
	}
}
