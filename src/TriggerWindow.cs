/*
 * Three WinForms timers drive the window: one steps animation frames and hands each to the
 * desktop, one fades transparency in FADE_STEP_MS steps, and one resumes a script paused by a
 * delay. All tick on the UI thread, so the shared fields change only between handlers. Mouse
 * handling tells a click from a drag by the system drag size: a click runs the icon, a drag moves
 * it, and a right-button release opens the context menu for properties, splicon configuration or
 * deletion.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace SplInter
{
    /// <summary>
    /// The trigger's own window, which shows its picture (SplIcon.SetBitmap), steps its
    /// animation, fades its transparency, answers the mouse and runs its script.
    /// </summary>
    public class TriggerWindow : LayeredWindow
    {
        /// <summary>
        /// Length of one fade tick in ms; a 1000 ms fade thus takes about 20 steps.
        /// </summary>
        private const int FADE_STEP_MS = 50;

        private SplIcon m_icon;
        private Timer m_animationTimer;
        private Timer m_fadeTimer;
        private Timer m_scriptTimer;
        private ContextMenuStrip m_menu;

        /// <summary>
        /// Fade state captured by SetTransparency and read by each fade tick; m_fadeElapsed grows
        /// by FADE_STEP_MS a tick.
        /// </summary>
        private int m_fadeFrom;
        private int m_fadeTo;
        private int m_fadeTime;
        private int m_fadeElapsed;

        /// <summary>
        /// Lines still to run; a delay leaves the rest here until the script timer fires, and a new
        /// script is appended behind them.
        /// </summary>
        private Queue<string> m_scriptLines;

        /// <summary>
        /// m_mouseDown marks a left press inside this window; m_mouseDownAt is in screen
        /// coordinates and moves with each drag step.
        /// </summary>
        private bool m_mouseDown;
        private bool m_dragging;
        private Point m_mouseDownAt;

        public TriggerWindow(SplIcon icon)
        {
            m_icon = icon;
            Name = "TriggerWindow";
            m_animationTimer = new Timer();
            m_animationTimer.Tick += animationTimer_Tick;
            m_fadeTimer = new Timer();
            m_fadeTimer.Interval = FADE_STEP_MS;
            m_fadeTimer.Tick += fadeTimer_Tick;
            m_scriptTimer = new Timer();
            m_scriptTimer.Tick += scriptTimer_Tick;
            m_scriptLines = new Queue<string>();

            m_menu = new ContextMenuStrip();
            m_menu.Items.Add("Trigger Properties", null, delegate(object sender, EventArgs e)
            {
                new TriggerPropeties(m_icon).ShowDialog();
            });
            m_menu.Items.Add("Splicon", null, delegate(object sender, EventArgs e)
            {
                new SpliconConfiguration(m_icon).ShowDialog();
            });
            m_menu.Items.Add("Delete", null, delegate(object sender, EventArgs e)
            {
                App.Instance.MyDesktop.DeleteIcon(m_icon);
            });
        }

        public bool HasHandle
        {
            get { return IsHandleCreated; }
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_animationTimer.Dispose();
                m_fadeTimer.Dispose();
                m_scriptTimer.Dispose();
                m_menu.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Animation and transparency

        public void StartAnimation(int framesPerSecond)
        {
            StopAnimation();
            // Icons that aren't animated and non-positive rates leave the timer stopped; 30 frames
            // a second gives a 33 ms interval, and more than 1000 clamps to 1 ms.
            if (!m_icon.Animated || framesPerSecond <= 0)
                return;
            m_animationTimer.Interval = Math.Max(1, 1000 / framesPerSecond);
            m_animationTimer.Start();
        }

        public void StopAnimation()
        {
            m_animationTimer.Stop();
        }

        private void animationTimer_Tick(object sender, EventArgs e)
        {
            // Animated may turn false while the timer runs; the tick then stops the timer itself.
            if (!m_icon.Animated)
            {
                StopAnimation();
                return;
            }
            m_icon.SetNextFrame();
            App.Instance.MyDesktop.SetIconImage(m_icon.CurrentFrame, m_icon);
        }

        /// <summary>
        /// Fades the picture from the icon's transparency to the level (0-100) over time ms.
        /// </summary>
        public void SetTransparency(int level, int time)
        {
            m_fadeTimer.Stop();
            // A fade starts from the icon's current level, so a new call in the middle of a fade
            // continues from wherever the previous one had reached.
            m_fadeFrom = m_icon.Transparency;
            m_fadeTo = level;
            m_fadeTime = time;
            m_fadeElapsed = 0;
            // A time of zero or less sets the level at once, without any tick.
            if (time <= 0)
                ShowTransparency(level);
            else
                m_fadeTimer.Start();
        }

        private void fadeTimer_Tick(object sender, EventArgs e)
        {
            m_fadeElapsed += FADE_STEP_MS;
            // The last tick lands exactly on m_fadeTo, whatever rounding the earlier steps had.
            if (m_fadeElapsed >= m_fadeTime)
            {
                m_fadeTimer.Stop();
                ShowTransparency(m_fadeTo);
                return;
            }
            // A linear step in integer arithmetic: fading 100 to 0 over 300 ms, the tick at 150 ms
            // shows 100 + (-100) * 150 / 300 = 50.
            ShowTransparency(m_fadeFrom + (m_fadeTo - m_fadeFrom) * m_fadeElapsed / m_fadeTime);
        }

        private void ShowTransparency(int level)
        {
            m_icon.Transparency = level;
            m_icon.SetBitmap(m_icon.CurrentFrame);
        }

        #endregion Animation and transparency

        #region Mouse

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            m_icon.ShowTip(true);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            m_icon.ShowTip(false);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (MouseButtons.Left != e.Button)
                return;
            m_mouseDown = true;
            m_dragging = false;
            // Screen coordinates keep the measurement steady while the window itself moves under
            // the cursor during a drag.
            m_mouseDownAt = Control.MousePosition;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!m_mouseDown || !m_icon.Movable)
                return;
            Point now = Control.MousePosition;
            int dx = now.X - m_mouseDownAt.X;
            int dy = now.Y - m_mouseDownAt.Y;
            // Until the pointer leaves the system drag rectangle on either axis, the press is
            // still a click; with a drag size of 4 by 4, a 3 pixel move stays a click and a 4
            // pixel one starts a drag.
            if (!m_dragging && Math.Abs(dx) < SystemInformation.DragSize.Width && Math.Abs(dy) < SystemInformation.DragSize.Height)
                return;
            m_dragging = true;
            // The anchor moves to the current point, so the next move passes only the new offset
            // to m_icon.Move.
            m_mouseDownAt = now;
            m_icon.Move(dx, dy);
            // The window takes the icon's Left and Top after Move rather than adding dx and dy
            // itself.
            Location = new Point(m_icon.Left, m_icon.Top);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (MouseButtons.Right == e.Button)
            {
                m_menu.Show(this, e.Location);
                return;
            }
            // A left release without a matching press inside this window does nothing.
            if (MouseButtons.Left != e.Button || !m_mouseDown)
                return;
            m_mouseDown = false;
            // A drag ends without running the icon.
            if (!m_dragging)
                m_icon.RunByMouse();
        }

        #endregion Mouse

        #region Script

        /// <summary>
        /// Runs the script's commands, one a line, through Starter.ProcessScriptCommand. A
        /// "delay N" line holds the following lines back for N ms without blocking the windows.
        /// </summary>
        public void ProcessScript(string script)
        {
            if (string.IsNullOrEmpty(script))
                return;
            // Lines queue behind any still waiting from a delayed script, so scripts run in the
            // order given.
            foreach (string line in script.Split('\n'))
                m_scriptLines.Enqueue(line);
            // An enabled script timer means a delay is pending and its tick will continue the
            // queue; running the lines here would skip that delay.
            if (!m_scriptTimer.Enabled)
                RunScriptLines();
        }

        private void scriptTimer_Tick(object sender, EventArgs e)
        {
            // The timer acts as a one-shot pause; a later delay line starts it again with its own
            // interval.
            m_scriptTimer.Stop();
            RunScriptLines();
        }

        private void RunScriptLines()
        {
            while (m_scriptLines.Count > 0)
            {
                // Empty or all-blank lines yield no words and are skipped.
                string[] words = SplitWords(m_scriptLines.Dequeue());
                if (0 == words.Length)
                    continue;
                ((Starter)App.Instance.MainForm).ProcessScriptCommand(words, true);
                // Every line, a delay included, has already gone to ProcessScriptCommand; "delay
                // 500" then sets a 500 ms interval and returns with the rest still queued. A delay
                // whose getInteger value isn't positive doesn't pause.
                if (2 == words.Length && "delay" == words[0] && Utilities.getInteger(words[1]) > 0)
                {
                    m_scriptTimer.Interval = Utilities.getInteger(words[1]);
                    m_scriptTimer.Start();
                    return;
                }
            }
        }

        /// <summary>
        /// Splits a line into words at white space; a quoted part stays one word, unquoted.
        /// </summary>
        private static string[] SplitWords(string line)
        {
            List<string> words = new List<string>();
            StringBuilder word = new StringBuilder();
            bool quoted = false;
            foreach (char ch in line)
            {
                // A quote toggles quoting and stays in the word until Unquote strips it when the
                // word ends, so open "a b" gives the two words open and a b.
                if ('"' == ch)
                    quoted = !quoted;
                if (!quoted && Utilities.IsWhiteSpace(ch))
                {
                    if (word.Length > 0)
                        words.Add(Utilities.Unquote(word.ToString()));
                    // Clearing the builder starts the next word; runs of blanks add nothing, since
                    // an empty word is skipped.
                    word.Length = 0;
                }
                else
                {
                    word.Append(ch);
                }
            }
            // The last word has no blank after it, so it is added here; an unclosed quote runs to
            // the end of the line.
            if (word.Length > 0)
                words.Add(Utilities.Unquote(word.ToString()));
            return words.ToArray();
        }

        #endregion Script
    }
}
