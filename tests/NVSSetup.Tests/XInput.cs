/*
 * Delivers synthetic X11 key and button events to a control's window through libX11, so the
 * control receives them from the X server like a user's input. CtrlRightDoubleClick opens a
 * display, fills one event struct and reuses it for every step, changing only type, state, detail
 * and time. After each send it flushes, pauses and calls the caller's pump, letting the UI loop
 * handle that event before the next one. The display is closed in finally even if a send fails.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace NVSSetup.Tests
{
    /// <summary>
    /// Real X input for a window of this process (a control's Handle is its X window under Mono):
    /// key and button events sent to it through the X server, as a user's would arrive.
    /// </summary>
    static class XInput
    {
        /// <summary>
        /// These are the X protocol's event type codes and its Control modifier bit; XSendEvent
        /// passes them to the server unchanged.
        /// </summary>
        const int KeyPress = 2, KeyRelease = 3, ButtonPress = 4, ButtonRelease = 5, ControlMask = 4;
        const ulong XK_Control_L = 0xffe3;

        /// <summary>
        /// Key and button events share these leading fields, so one layout serves both; detail
        /// holds the keycode or the button number, and pad fills the struct out to the full X event
        /// size that XSendEvent copies.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        struct XInputEvent
        {
            public int type;
            public ulong serial;
            public int send_event;
            public IntPtr display, window, root, subwindow;
            public ulong time;
            public int x, y, x_root, y_root;
            public uint state, detail;
            public int same_screen;
            /// <summary>
            /// SizeConst 12 makes the marshaller expect exactly twelve elements, hence pad = new
            /// long[12] below.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)] public long[] pad;
        }

        [DllImport("libX11.so.6")] static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11.so.6")] static extern int XCloseDisplay(IntPtr display);
        [DllImport("libX11.so.6")] static extern IntPtr XDefaultRootWindow(IntPtr display);
        [DllImport("libX11.so.6")] static extern byte XKeysymToKeycode(IntPtr display, ulong keysym);
        [DllImport("libX11.so.6")] static extern int XSendEvent(IntPtr display, IntPtr window, bool propagate, long mask, ref XInputEvent e);
        [DllImport("libX11.so.6")] static extern int XFlush(IntPtr display);

        /// <summary>Ctrl held down while the right button is double-clicked at (x, y) of the control.</summary>
        public static void CtrlRightDoubleClick(Control c, int x, int y, Action pump)
        {
            IntPtr d = XOpenDisplay(IntPtr.Zero);
            try
            {
                // Times start from TickCount and rise by 20 per send, so every event is later than
                // the one before and the two button presses fall 40 ms apart.
                ulong time = (ulong)Environment.TickCount;
                var e = new XInputEvent { display = d, window = c.Handle, root = XDefaultRootWindow(d), x = x, y = y, same_screen = 1, pad = new long[12] };
                Action<int, uint, uint> send = (type, state, detail) =>
                {
                    e.type = type;
                    e.state = state;
                    e.detail = detail;
                    e.time = time += 20;
                    // With propagate false and an empty event mask, the server hands the event to
                    // the client that created the window, which here is this process.
                    XSendEvent(d, e.window, false, 0, ref e);
                    XFlush(d);
                    Thread.Sleep(30);
                    // Pumping after each event lets the control process the key and button events
                    // one by one in order.
                    pump();
                };
                send(KeyPress, 0, XKeysymToKeycode(d, XK_Control_L));
                for (int i = 0; i < 2; i++)
                {
                    // Button 3 is the right button; ControlMask in state tells the receiver that
                    // Ctrl is held, matching the key press sent before.
                    send(ButtonPress, ControlMask, 3);
                    send(ButtonRelease, ControlMask, 3);
                }
                // state still holds ControlMask because X reports the modifier state as it was
                // before this event.
                send(KeyRelease, ControlMask, XKeysymToKeycode(d, XK_Control_L));
            }
            finally
            {
                XCloseDisplay(d);
            }
        }
    }
}
