using System;
using System.Drawing;
using System.Windows.Forms;

namespace SplInter
{
    /// <summary>
    /// The splicon's own window. Run animates the picture from one end position to the other,
    /// one frame a timer tick; a click on the open splicon runs its shortcut.
    /// </summary>
    public class SpliconWindow : LayeredWindow
    {
        private Popup m_popup;
        private Timer m_timer;
        private ContextMenuStrip m_menu;

        private PopupPosition m_start;
        private PopupPosition m_final;
        private popupAfterRun m_after;
        private int m_frame;

        public SpliconWindow(Popup popup)
        {
            m_popup = popup;
            Name = "SpliconWindow";
            m_timer = new Timer();
            m_timer.Tick += timer_Tick;
            m_menu = new ContextMenuStrip();
            m_menu.Items.Add("Splicon Configuration", null, delegate(object sender, EventArgs e)
            {
                new SpliconConfiguration(m_popup).ShowDialog();
            });
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_timer.Dispose();
                m_menu.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Animates frames 0 to start.Frames-1 at start.Frequency frames a second, then calls
        /// after when one is given.
        /// </summary>
        public void Run(PopupPosition start, PopupPosition final, popupAfterRun after)
        {
            m_timer.Stop();
            m_start = start;
            m_final = final;
            m_after = after;
            m_frame = 0;
            Show();
            m_popup.BringToFront();
            m_timer.Interval = Math.Max(1, 1000 / Math.Max(1, start.Frequency));
            ShowNextFrame();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            ShowNextFrame();
        }

        private void ShowNextFrame()
        {
            ShowFrame(m_start, m_final, m_frame);
            m_frame++;
            if (m_frame < m_start.Frames)
            {
                m_timer.Start();
                return;
            }
            m_timer.Stop();
            if (null != m_after)
                m_after();
        }

        private void ShowFrame(PopupPosition start, PopupPosition final, int frame)
        {
            Bounds = m_popup.GetFrameRectangle(start, final, frame);
            using (Bitmap bmp = m_popup.GenerateNumberedFrame(start, final, frame))
            {
                Utilities.SetBits(bmp, this);
            }
        }

        /// <summary>
        /// Stops any animation and shows the picture at the start position.
        /// </summary>
        public void ShowZeroFrame()
        {
            m_timer.Stop();
            ShowFrame(m_popup.GetPosition(0), m_popup.GetPosition(1), 0);
        }

        /// <summary>
        /// Places the window and its picture at the end the popup rests at: the final position
        /// while it is open, the start position while it is closed.
        /// </summary>
        public void AdjustPosition()
        {
            PopupPosition pos = m_popup.GetPosition(m_popup.Visible ? 1 : 0);
            ShowFrame(pos, pos, 0);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (MouseButtons.Right == e.Button)
            {
                m_menu.Show(this, e.Location);
                return;
            }
            if (MouseButtons.Left != e.Button)
                return;
            m_popup.RunShortcut();
            if (m_popup.CloseAfterClick && m_popup.Visible)
                m_popup.Run(m_popup.Hide);
        }
    }
}
