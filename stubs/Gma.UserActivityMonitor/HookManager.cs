// Stand-in for the Gma.UserActivityMonitor library's HookManager, for this Linux machine (mono + X11),
// which has no global Windows hooks. The events come from the program's own keyboard and wheel
// input, read by a message filter, so they arrive only while a form of the program has the input.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Gma.UserActivityMonitor
{
    public static class HookManager
    {
        private const int WM_KEYDOWN = 0x100;
        private const int WM_KEYUP = 0x101;
        private const int WM_SYSKEYDOWN = 0x104;
        private const int WM_SYSKEYUP = 0x105;
        private const int WM_MOUSEWHEEL = 0x20A;

        // mono puts the X keycode in bits 16-23 of LParam; these are the right-hand keys.
        private const int XK_CONTROL_R = 105;
        private const int XK_SHIFT_R = 62;
        private const int XK_ALT_R = 108;

        private static KeyEventHandler keyDown;
        private static KeyEventHandler keyUp;
        private static MouseEventHandler mouseWheel;
        private static Filter filter;

        public static event KeyEventHandler KeyDown
        {
            add
            {
                InstallFilter();
                keyDown += value;
            }
            remove
            {
                // Removing the last handler leaves the filter installed, whereas the library takes
                // its global hook down once no handler remains.
                keyDown -= value;
            }
        }

        public static event KeyEventHandler KeyUp
        {
            add
            {
                InstallFilter();
                keyUp += value;
            }
            remove
            {
                keyUp -= value;
            }
        }

        public static event MouseEventHandler MouseWheel
        {
            add
            {
                InstallFilter();
                mouseWheel += value;
            }
            remove
            {
                mouseWheel -= value;
            }
        }

        private static void InstallFilter()
        {
            if (filter == null)
            {
                filter = new Filter();
                Application.AddMessageFilter(filter);
            }
        }

        private static Keys KeyCode(Message m)
        {
            Keys key = (Keys)(m.WParam.ToInt64() & 0xFFFF);
            int keycode = (int)((m.LParam.ToInt64() >> 16) & 0xFF);
            if (key == Keys.ControlKey)
            {
                return keycode == XK_CONTROL_R ? Keys.RControlKey : Keys.LControlKey;
            }
            if (key == Keys.ShiftKey)
            {
                return keycode == XK_SHIFT_R ? Keys.RShiftKey : Keys.LShiftKey;
            }
            if (key == Keys.Menu)
            {
                return keycode == XK_ALT_R ? Keys.RMenu : Keys.LMenu;
            }
            return key;
        }

        private class Filter : IMessageFilter
        {
            public bool PreFilterMessage(ref Message m)
            {
                if (m.Msg == WM_KEYDOWN || m.Msg == WM_SYSKEYDOWN)
                {
                    if (keyDown != null)
                    {
                        keyDown(null, new KeyEventArgs(KeyCode(m)));
                    }
                }
                else if (m.Msg == WM_KEYUP || m.Msg == WM_SYSKEYUP)
                {
                    if (keyUp != null)
                    {
                        keyUp(null, new KeyEventArgs(KeyCode(m)));
                    }
                }
                else if (m.Msg == WM_MOUSEWHEEL)
                {
                    if (mouseWheel != null)
                    {
                        int delta = (short)(m.WParam.ToInt64() >> 16);
                        Point p = Control.MousePosition;
                        mouseWheel(null, new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, delta));
                    }
                }
                // Returning false always lets the message go on to the form, so a handler that
                // sets Handled does not swallow the key here, unlike the library's hook.
                return false;
            }
        }
    }
}
