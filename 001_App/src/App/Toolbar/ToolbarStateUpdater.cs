/*
 * Copies the Enabled flag of ten host items onto the matching toolbar buttons in host.xp, so each
 * listed button can be clicked exactly when its counterpart can. It then passes a value read
 * through host.ႰႰ() to xp.Ⴈ.
 */
using System.Windows;
using System.Windows.Forms;

namespace App.Toolbar
{
    public class ToolbarStateUpdater : ToolbarStateBase
    {
        private ApplicationHost host;

        public ToolbarStateUpdater(ApplicationHost host)
        {
            this.host = host;
        }

        public void UpdateButtonStates()
        {
            this.host.xp.ahk.Enabled = this.host.wf.Enabled;
            this.host.xp.Ⴗ.Enabled = this.host.wm.Enabled;
            this.host.xp.ahl.Enabled = this.host.wl.Enabled;
            this.host.xp.Ⴜ.Enabled = this.host.ww.Enabled;
            this.host.xp.ahm.Enabled = this.host.wv.Enabled;
            this.host.xp.Ⴍ.Enabled = this.host.wp.Enabled;
            this.host.xp.ahn.Enabled = this.host.wx.Enabled;
            this.host.xp.Ⴃ.Enabled = this.host.yy.Enabled;
            this.host.xp.aho.Enabled = this.host.yz.Enabled;
            this.host.xp.ahp.Enabled = this.host.ႨႼ.Enabled;
            // ToolbarCommands.RefreshView also calls xp.Ⴈ, in that case with the Tag of button ႷႥ.
            this.host.xp.Ⴈ(this.host.ႰႰ().adq.Ⴅ);
        }
    }
}
