using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SplInter
{
    /// <summary>
    /// A borderless layered window without a taskbar entry, whose place in the z-order can be
    /// locked: while DisallowZorderChange is in force, WM_WINDOWPOSCHANGING keeps the window where
    /// it stands.
    /// </summary>
    public class LayeredWindow : Form
    {
        private bool m_allowZorderChange = true;

        public LayeredWindow()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            ControlBox = false;
            MaximizeBox = false;
            MinimizeBox = false;
            StartPosition = FormStartPosition.Manual;
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x00080000; // WS_EX_LAYERED
                cp.ExStyle |= 0x00000080; // WS_EX_TOOLWINDOW
                return cp;
            }
        }

        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        /// <summary>
        /// The window shows what UpdateLayeredWindow gave it and paints nothing itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        public void AllowZorderChange()
        {
            m_allowZorderChange = true;
        }

        public void DisallowZorderChange()
        {
            m_allowZorderChange = false;
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0x0046 && !m_allowZorderChange) // WM_WINDOWPOSCHANGING
            {
                Win32Types.WindowPos pos = (Win32Types.WindowPos)Marshal.PtrToStructure(m.LParam, typeof(Win32Types.WindowPos));
                pos.flags |= (uint)Win32Types.SetWindowPosFlags.SWP_NOZORDER;
                Marshal.StructureToPtr(pos, m.LParam, true);
            }
            base.WndProc(ref m);
        }
    }
}
