/*
 * Routes toolbar clicks to host actions. The clicked button is compared by reference with the
 * buttons held in host.xp, and the first match calls one method on one of the host's members (xt,
 * xu, xv, xx, xy) or calls RefreshView. RefreshView runs a host method and then passes the Tag of
 * button ႷႥ to xp.Ⴈ.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.Media;
using System.IO.Compression;

namespace App.Toolbar
{
    public class ToolbarCommands
    {
        private ApplicationHost host;

        public ToolbarCommands(ApplicationHost host)
        {
            this.host = host;
        }

        public void OnToolbarButtonClick(Object sender, ToolBarButtonClickEventArgs e)
        {
            // The sender parameter is replaced with e.Button, so the comparisons test the clicked
            // button rather than the object that raised the event. A button that matches none of
            // the branches does nothing.
            sender = e.Button;
            if (sender == this.host.xp.ahk)
            {
                this.host.xt.Ⴅ();
            }
            else if (sender == this.host.xp.Ⴗ)
            {
                this.host.xu.Ⴍ();
            }
            else if (sender == this.host.xp.ahl)
            {
                this.host.xu.Ⴐ();
            }
            else if (sender == this.host.xp.Ⴜ)
            {
                this.host.xv.Ⴈ();
            }
            else if (sender == this.host.xp.ahm)
            {
                this.host.xv.Ⴄ();
            }
            else if (sender == this.host.xp.Ⴍ)
            {
                this.host.xu.Ⴈ();
            }
            else if (sender == this.host.xp.ahn)
            {
                this.host.xv.Ⴓ(false);
            }
            else if (sender == this.host.xp.Ⴃ)
            {
                this.host.xx.HideChildWindow();
            }
            else if (sender == this.host.xp.aho)
            {
                this.host.xx.ShowChildWindow();
            }
            else if (sender == this.host.xp.ႷႥ)
            {
                this.RefreshView();
            }
            else if (sender == this.host.xp.ahp)
            {
                this.host.xy.Ⴜ();
            }
            else if (sender == this.host.xp.ႷႠ)
            {
                this.host.xu.Ⴅ(false);
            }
            else if (sender == this.host.xp.ႷႷ)
            {
                this.host.xu.Ⴃ(false);
            }
        }

        public void RefreshView()
        {
            // This call runs before the Tag is passed on, so xp.Ⴈ receives the Tag only after
            // host.ႷႷ has finished.
            this.host.ႷႷ();
            this.host.xp.Ⴈ(this.host.xp.ႷႥ.Tag);
        }
    }
}
