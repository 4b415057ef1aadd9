/*
 * Lets worker threads update the user interface through static events. Each ThreadSafe method
 * checks MainWin's thread: called from another thread, it re-invokes itself on MainWin's thread
 * with Invoke and waits there, and on that thread it raises its event for whichever forms
 * subscribed. The two extension methods do the same for any control and a single action, one
 * queuing it and one waiting for it.
 */
using System;
using System.Windows.Forms;

namespace pc_NWConfigurations
{
    public delegate void redraw_forms_delegate();
    public delegate void refresh_comms_status_bar_text_delegate(string value);

    public static class static_routines
    {
        /// <summary>
        /// The thread test depends on this field; while it is null, every ThreadSafe method raises
        /// its event directly on the calling thread.
        /// </summary>
        public static Form MainWin;

        public static event refresh_comms_status_bar_text_delegate OnCommsStatusChange;
        public static event refresh_comms_status_bar_text_delegate OnCommsRxChange;
        public static event redraw_forms_delegate OnRefreshRequest;

        public static void redraw_screens()
        {
            ThreadSafeRedrawScreen();
        }
        /// <summary>
        /// Off the UI thread this re-invokes itself on MainWin's thread, where OnRefreshRequest is
        /// raised.
        /// </summary>
        public static void ThreadSafeRedrawScreen()
        {
            if (MainWin != null && MainWin.InvokeRequired)
                MainWin.Invoke(new redraw_forms_delegate(ThreadSafeRedrawScreen));
            else
                OnRefreshRequest?.Invoke();
        }
        /// <summary>
        /// Invoke blocks the caller until the handler has run on the UI thread. If no handler is
        /// subscribed, nothing is raised.
        /// </summary>
        public static void ThreadSafeComms_status_change(string value)
        {
            if (MainWin != null && MainWin.InvokeRequired)
                MainWin.Invoke(new refresh_comms_status_bar_text_delegate(ThreadSafeComms_status_change),new object[] { value });
            else
            OnCommsStatusChange?.Invoke(value);
        }
        public static void ThreadSafeComms_rx_change(string value)
        {
            if (MainWin != null && MainWin.InvokeRequired)
                MainWin.Invoke(new refresh_comms_status_bar_text_delegate(ThreadSafeComms_rx_change), new object[] { value });
            else
                OnCommsRxChange?.Invoke(value);
        }
    }

    public static class ControlExtensions
    {
        /// <summary>
        /// Off the UI thread the action is queued with BeginInvoke, and this returns before the
        /// action runs; on the UI thread it runs inline.
        /// </summary>
        public static void UIThread(this Control control, Action code)
        {
            if (control.InvokeRequired)
            {
                control.BeginInvoke(code);
                return;
            }
            code.Invoke();
        }
        /// <summary>
        /// Unlike UIThread, Invoke blocks the calling thread until the action has finished on the
        /// control's thread.
        /// </summary>
        public static void UIThreadInvoke(this Control control, Action code)
        {
            if (control.InvokeRequired)
            {
                control.Invoke(code);
                return;
            }
            code.Invoke();
        }
    }
}
