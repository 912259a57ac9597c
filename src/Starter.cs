/*
 * Zero-size, borderless, transparent form that acts as the single-instance enforcer and hosts the
 * program's message loop. When it loads, it creates the two delimiter windows and the desktop,
 * pushes them to the background and subscribes to system-wide keyboard and mouse-wheel hooks.
 * Command-line arguments from this or a later instance arrive through OnMessageReceived and go to
 * ProcessScriptCommand, which serializes them with a mutex. ScriptCommandProcessor then matches
 * command name and argument count and queues the desktop call onto the UI thread with BeginInvoke.
 * The hooks track left and right modifier keys, so Ctrl+Shift and Alt+wheel shortcuts work while
 * other windows have focus.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using Gma.UserActivityMonitor;

namespace SplInter
{
    /// <summary>
    /// This Form will be the start and finish of the application. It will create,
    /// hold, and destroy all other Forms used in the application.
    /// </summary>
    public class Starter : Form, ISingleInstanceEnforcer
    {
        /// <summary>
        /// Static, so every Starter shares it. It is also the guard that makes script commands and
        /// hook subscription wait until Load has built the desktop.
        /// </summary>
        static Desktop m_desktop = null;

        /// <summary>
        /// Unnamed, so it serializes script commands only among threads of this process.
        /// </summary>
        private Mutex ScriptMutex;

        #region Script processing

        private List<string[]> ScriptCommands;
        /// <summary>
        /// Each flag follows one physical key through the global hook, which reports left and right
        /// keys separately.
        /// </summary>
        private bool LCtrlDown;
        private bool RCtrlDown;
        private bool LShiftDown;
        private bool RShiftDown;
        private bool LAltDown;
        private bool RAltDown;
        #endregion Script processing
        /// <summary>
        /// Standard UI stuff.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Disposes the shared static desktop before the form's own components, which also affects
        /// any other Starter.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (m_desktop != null)
                m_desktop.Dispose();
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Zero client size, no border, no taskbar entry and a TransparencyKey equal to the
        /// background colour keep the form invisible. Load is subscribed here, before App adds its
        /// own Load handler.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Starter));
            SuspendLayout();
            // 
            // Starter
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(0, 0);
            ControlBox = false;
            FormBorderStyle = FormBorderStyle.None;
            Icon = ((Icon)(resources.GetObject("$this.Icon")));
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "Starter";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            TransparencyKey = BackColor;
            Load += Starter_Load;
            Activated += Starter_Activated;
            FormClosing += Starter_FormClosing;
            ResumeLayout(false);
        }

        public Starter()
        {
            InitializeComponent();

            ScriptCommands = new List<string[]>();
            ScriptMutex = new Mutex();
        }

        /// <summary>
        /// Skips the base call, so nothing is painted and the Paint event is not raised.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
        }
        /// <summary>
        /// Likewise skips the base resize handling and the Resize event.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
        }

        private bool ValidateLicense()
        {
            // Returns true, so Load always continues.
            return true;
        }

        private void Starter_Load(object sender, EventArgs e)
        {
            if (!ValidateLicense())
                return;

            Expose.Init();

            Utilities.Log("Creating TrgDelimiter", 3);
            App.Instance.TrgDelimiter = new Delimiter();
            App.Instance.TrgDelimiter.Show();

            Utilities.Log("Creating SplDelimiter", 3);
            App.Instance.SplDelimiter = new Delimiter();
            App.Instance.SplDelimiter.Show();

            Utilities.Log("Creating MyDesktop", 3);
            App.Instance.MyDesktop = new Desktop();

            // The three windows are pushed back in the order SplDelimiter, TrgDelimiter, desktop,
            // and both delimiters are then locked against z-order changes.
            Utilities.ShoveToBackground(App.Instance.SplDelimiter);
            App.Instance.SplDelimiter.DisallowZorderChange();

            Utilities.ShoveToBackground(App.Instance.TrgDelimiter);
            App.Instance.TrgDelimiter.DisallowZorderChange();

            Utilities.ShoveToBackground(App.Instance.MyDesktop);

            Utilities.Log("Show MyDesktop", 3);
            App.Instance.MyDesktop.Show();
            // Set only after the desktop is shown, so script commands arriving earlier are dropped
            // by ProcessScriptCommand.
            m_desktop = App.Instance.MyDesktop;
            if (m_desktop != null)
            {
                // Subscribed only once the desktop exists, so the handlers can reach it.
                HookManager.MouseWheel += new System.Windows.Forms.MouseEventHandler(HookManager_MouseWheel);
                HookManager.KeyDown += new System.Windows.Forms.KeyEventHandler(HookManager_KeyDown);
                HookManager.KeyUp += new System.Windows.Forms.KeyEventHandler(HookManager_KeyUp);
            }
        }

        private void Starter_Activated(object sender, EventArgs e)
        {
        }

        private void Starter_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        #region Script processing

        public void OnMessageReceived(MessageEventArgs e)
        {
            // The payload is cast to the string array sent by App.Start or a later instance; such
            // messages are not internal, so delay commands sleep.
            string[] msg = (string[])e.Message;
            ProcessScriptCommand(msg, false);
        }

        public void ProcessScriptCommand(string[] args, bool internal_script)
        {
            // Commands that arrive before Load has created the desktop are discarded, not queued.
            if (m_desktop == null)
                return;

            // WaitOne blocks until no other thread is processing a command.
            ScriptMutex.WaitOne();
            ScriptCommandProcessor(args, internal_script);
            ScriptMutex.ReleaseMutex();
        }

        #region Command processor

        private void ScriptCommandProcessor(string[] args, bool internal_script)
        {
            // system takes a program and an optional argument string; with any other count it
            // falls through to checks that don't match it.
            if (args[0] == "system")
                if (2 == args.Length || 3 == args.Length)
                {
                    try
                    {
                        System.Diagnostics.Process p = new System.Diagnostics.Process();
                        p.StartInfo.FileName = args[1];
                        if (3 == args.Length)
                            p.StartInfo.Arguments = Utilities.Unquote(args[2]);

                        // Started processes get the desktop's working directory.
                        if (m_desktop != null)
                            p.StartInfo.WorkingDirectory = m_desktop.WorkingDirectory;

                        // Only the exact lowercase name taskkill is started without a shell or
                        // console window; every other program goes through the shell.
                        if (string.Compare("taskkill", args[1]) == 0)
                        {
                            p.StartInfo.UseShellExecute = false;
                            p.StartInfo.RedirectStandardOutput = true;
                            p.StartInfo.CreateNoWindow = true;
                        }
                        else
                        {
                            p.StartInfo.UseShellExecute = true;
                        }
                        p.StartInfo.RedirectStandardOutput = false;
                        p.Start();
                    }
                    catch (Exception e)
                    {
                        // Launch failures are shown in a box, and the command ends either way.
                        MessageBox.Show(e.Message);
                    }

                    return;
                }

            // Single-element commands: exit, killall and closecfg.
            if (1 == args.Length)
            {
                if (args[0] == "exit")
                {
                    // Queued to the UI thread so the mutex holder returns at once; any exception
                    // during shutdown is swallowed inside the delegate.
                    this.BeginInvoke(new MethodInvoker(delegate()
                    {
                        try
                        {
                            ScriptCommands.Clear();
                            m_desktop.Close();
                            Application.Exit();
                        }
                        catch
                        {
                        }
                    }));
                }
                if (args[0] == "killall")
                {
                    this.BeginInvoke(new MethodInvoker(delegate()
                        {
                            m_desktop.KillAllSplicons();
                        }));
                    return;
                }
                if (args[0] == "closecfg")
                {
                    this.BeginInvoke(new MethodInvoker(delegate()
                    {
                        m_desktop.CloseConfiguration();
                    }));
                    return;
                }
            }

            // Two-element commands: goto and opencfg use args[1] as text, and the others need a
            // non-negative integer.
            if (2 == args.Length)
            {
                if (args[0] == "goto")
                {
                    this.BeginInvoke(new MethodInvoker(delegate()
                    {
                        // args is captured by the delegate and read only when the UI thread runs
                        // it.
                        m_desktop.ActivatePageByName(args[1]);
                    }));
                    return;
                }

                if (args[0] == "opencfg")
                {
                    this.BeginInvoke(new MethodInvoker(delegate()
                    {
                        m_desktop.OpenConfiguration(args[1]);
                    }));
                    return;
                }

                {
                    int numeric_arg = Utilities.getInteger(args[1]);
                    // A negative result from getInteger drops the command silently; for example
                    // run 3 queues RunSplicon(3).
                    if (numeric_arg >= 0)
                    {
                        if (args[0] == "run")
                        {
                            this.BeginInvoke(new MethodInvoker(delegate()
                            {
                                m_desktop.RunSplicon(numeric_arg);
                            }));
                            return;
                        }
                        if (args[0] == "open")
                        {
                            this.BeginInvoke(new MethodInvoker(delegate()
                            {
                                m_desktop.OpenSplicon(numeric_arg);
                            }));
                            return;
                        }
                        if (args[0] == "close")
                        {
                            this.BeginInvoke(new MethodInvoker(delegate()
                            {
                                m_desktop.CloseSplicon(numeric_arg);
                            }));
                            return;
                        }
                        if (args[0] == "kill")
                        {
                            this.BeginInvoke(new MethodInvoker(delegate()
                            {
                                m_desktop.KillSplicon(numeric_arg);
                            }));
                            return;
                        }

                        if (args[0] == "hide")
                        {
                            this.BeginInvoke(new MethodInvoker(delegate()
                            {
                                m_desktop.HideTrigger(numeric_arg);
                            }));
                            return;
                        }
                        if (args[0] == "show")
                        {
                            this.BeginInvoke(new MethodInvoker(delegate()
                            {
                                m_desktop.ShowTrigger(numeric_arg);
                            }));
                            return;
                        }
                        if (args[0] == "delay")
                        {
                            // Only external scripts sleep. They sleep on the calling thread while
                            // still holding the mutex, which holds back later commands; for
                            // example delay 500 waits half a second before the next command is
                            // queued.
                            if (internal_script == false)
                                Thread.Sleep(numeric_arg);
                            return;
                        }
                    }
                }
            }
            if (4 == args.Length)
            {
                // settrans needs a trigger ID, a transparency value and a time, all non-negative;
                // any negative value drops the whole command.
                if (args[0] == "settrans")
                {
                    int trig_id = Utilities.getInteger(args[1]);
                    int trans_val = Utilities.getInteger(args[2]);
                    int time_val = Utilities.getInteger(args[3]);
                    if (trig_id >= 0
                        && trans_val >= 0
                        && time_val >= 0)
                    {
                        this.BeginInvoke(new MethodInvoker(delegate()
                        {
                            m_desktop.SetTrigTrans(trig_id, trans_val, time_val);
                        }));
                    }
                }
            }
        }
        #endregion Command processor
        #endregion Script processing

        public void OnNewInstanceCreated(EventArgs e)
        {
            // Takes focus when the enforcer is told that another instance was created.
            Focus();
        }

        #region Input hooks

        // http://www.codeproject.com/KB/cs/howtohookkeysoncsharp.aspx

        void HookManager_KeyDown(object sender, KeyEventArgs e)
        {
            if (Keys.LControlKey == e.KeyCode)
                LCtrlDown = true;
            if (Keys.RControlKey == e.KeyCode)
                RCtrlDown = true;
            if (Keys.LShiftKey == e.KeyCode)
                LShiftDown = true;
            if (Keys.RShiftKey == e.KeyCode)
                RShiftDown = true;
            if (Keys.LMenu == e.KeyCode)
                LAltDown = true;
            if (Keys.RMenu == e.KeyCode)
                RAltDown = true;
        }

        void HookManager_KeyUp(object sender, KeyEventArgs e)
        {
            if (Keys.LControlKey == e.KeyCode)
                LCtrlDown = false;
            if (Keys.RControlKey == e.KeyCode)
                RCtrlDown = false;
            if (Keys.LShiftKey == e.KeyCode)
                LShiftDown = false;
            if (Keys.RShiftKey == e.KeyCode)
                RShiftDown = false;
            if (Keys.LMenu == e.KeyCode)
                LAltDown = false;
            if (Keys.RMenu == e.KeyCode)
                RAltDown = false;

            // These shortcuts fire on key release while Ctrl and Shift, on either side, are still
            // held.
            if (CtrlDown && ShiftDown)
            {
                if (Keys.A == e.KeyCode)
                {
                    // Ctrl+Shift+A flips the tool-tip setting.
                    SplInter.Properties.Settings.Default.SHOW_TOOL_TIPS = !SplInter.Properties.Settings.Default.SHOW_TOOL_TIPS;
                    this.Invalidate();
                }
                if (m_desktop != null)
                {
                    // Ctrl+Shift+Right calls CirclePages(true), and Left calls CirclePages(false).
                    if (Keys.Right == e.KeyCode)
                        m_desktop.CirclePages(true);

                    if (Keys.Left == e.KeyCode)
                        m_desktop.CirclePages(false);
                }
            }
        }

        /// <summary>
        /// True if the key on either side is down.
        /// </summary>
        private bool CtrlDown
        {
            get
            {
                return LCtrlDown || RCtrlDown;
            }
        }

        private bool ShiftDown
        {
            get
            {
                return LShiftDown || RShiftDown;
            }
        }

        private bool AltDown
        {
            get
            {
                return LAltDown || RAltDown;
            }
        }

        void HookManager_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        void HookManager_MouseMove(object sender, MouseEventArgs e)
        {
        }

        void HookManager_MouseClick(object sender, MouseEventArgs e)
        {
        }

        void HookManager_MouseUp(object sender, MouseEventArgs e)
        {
        }

        void HookManager_MouseDown(object sender, MouseEventArgs e)
        {
        }

        void HookManager_MouseDoubleClick(object sender, MouseEventArgs e)
        {
        }

        void HookManager_MouseWheel(object sender, MouseEventArgs e)
        {
            // The wheel changes pages only while either Alt key is held.
            if (AltDown == false)
                return;

            if (m_desktop != null)
            {
                // Wheel up (a positive Delta such as 120) calls CirclePages(false) and wheel down
                // calls CirclePages(true), matching Ctrl+Shift+Left and Right; a Delta of 0 does
                // nothing.
                if (e.Delta > 0)
                    m_desktop.CirclePages(false);
                if (e.Delta < 0)
                    m_desktop.CirclePages(true);
            }
        }
        #endregion Input hooks
    }
}
