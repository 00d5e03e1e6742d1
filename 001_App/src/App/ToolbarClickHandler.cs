/*
 * Dispatches toolbar clicks to actions on objects held by the shared context by comparing the
 * clicked item against buttons stored in context.xd. OnToolbarButtonClick walks a fixed chain of
 * reference comparisons and calls exactly one method when a button matches. Most targets are
 * members of context.xh, xi, xj, xl and xm. One branch stays local and runs RefreshView.
 * RefreshView first calls context.ႤႤ() and then hands a value derived from button xd.ႭႣ back to
 * xd.Ⴀ. The static wrappers at the end each forward to one framework call.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Windows.Forms;
using System.Management;

namespace App
{
    public class ToolbarClickHandler
    {
        private AppContext context;

        public ToolbarClickHandler(AppContext appContext)
        {
            this.context = appContext;
        }

        public void OnToolbarButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            // The incoming sender is overwritten with the value GetClickedButton derives from e,
            // so every comparison below tests that value rather than the control that raised the
            // event.
            sender = WindowsSupport.StringResources.GetClickedButton(e, 363, 308);
            // Comparisons are by reference and the first match wins; a value matching no button
            // falls through every branch and nothing runs.
            if (sender == this.context.xd.agr)
            {
                this.context.xh.Ⴓ();
            }
            else
            {
                if (sender == this.context.xd.ags)
                {
                    // xd.ags, xd.agt and xd.agu each route to a different method on context.xi,
                    // and xd.ႭႨ and xd.ႭႭ also reach xi further down, each with a fixed false
                    // argument.
                    this.context.xi.Ⴄ();
                }
                else
                {
                    if (sender == this.context.xd.agt)
                    {
                        this.context.xi.Ⴍ();
                    }
                    else
                    {
                        if (sender == this.context.xd.Ⴜ)
                        {
                            // xd.Ⴜ and xd.Ⴐ both route to context.xj, to Ⴍ and Ⴄ respectively, and
                            // xd.agv reaches xj.Ⴅ below.
                            this.context.xj.Ⴍ();
                        }
                        else
                        {
                            if (sender == this.context.xd.Ⴐ)
                            {
                                this.context.xj.Ⴄ();
                            }
                            else
                            {
                                if (sender == this.context.xd.agu)
                                {
                                    this.context.xi.Ⴅ();
                                }
                                else
                                {
                                    if (sender == this.context.xd.agv)
                                    {
                                        // The argument is fixed at false, so the button carries no
                                        // state of its own into the call.
                                        this.context.xj.Ⴅ(false);
                                    }
                                    else
                                    {
                                        if (sender == this.context.xd.Ⴅ)
                                        {
                                            // xd.Ⴅ and xd.agw take their Enabled state from ႥႰ and
                                            // yl, the same context members
                                            // ChildWindowOpener.OnWindowEvent treats as its show
                                            // and hide senders.
                                            this.context.xl.Ⴍ();
                                        }
                                        else
                                        {
                                            if (sender == this.context.xd.agw)
                                            {
                                                this.context.xl.Ⴅ();
                                            }
                                            else
                                            {
                                                // ႭႣ, ႭႨ and ႭႭ are not among the buttons
                                                // ControlStateUpdater.UpdateEnabledStates syncs, so
                                                // their Enabled state is not set there.
                                                if (sender == this.context.xd.ႭႣ)
                                                {
                                                    this.RefreshView();
                                                }
                                                else
                                                {
                                                    if (sender == this.context.xd.agx)
                                                    {
                                                        this.context.xm.Ⴜ();
                                                    }
                                                    else
                                                    {
                                                        if (sender == this.context.xd.ႭႨ)
                                                        {
                                                            this.context.xi.Ⴀ(false);
                                                        }
                                                        else
                                                        {
                                                            if (sender == this.context.xd.ႭႭ)
                                                            {
                                                                this.context.xi.Ⴈ(false);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        public void RefreshView()
        {
            // The context call comes first and the button is read only afterwards; the result goes
            // to xd.Ⴀ, the same member UpdateEnabledStates calls with a different argument.
            this.context.ႤႤ();
            this.context.xd.Ⴀ(ReportSource.PathResolver.Ⴜ(this.context.xd.ႭႣ, 969, 919));
        }

        internal static ListView.SelectedIndexCollection GetSelectedIndices(ListView listView, int keyA, int keyB)
        {
            return listView.SelectedIndices;
        }

        internal static Process StartProcess(string fileName, string arguments, int keyA, int keyB)
        {
            // Process.Start can return null when no new process is started, and throws
            // Win32Exception when the file cannot be found.
            return Process.Start(fileName, arguments);
        }

        internal static bool HasKey(Hashtable table, object key, int keyA, int keyB)
        {
            // Hashtable.Contains checks keys only and throws ArgumentNullException for a null key.
            return table.Contains(key);
        }
    }
}
