/*
 * Holds the one application object, which is built on first use of the type and registers itself
 * with AppManager. It exposes the desktop, the two delimiter windows and the log file name to the
 * rest of the program. Start asks a single-instance tracker whether this process is the first one.
 * If it is, Start builds a log file name and runs the hidden Starter form's message loop. Any
 * later instance only forwards its command-line arguments to the first one and ends. The desktop
 * and delimiters stay null until Starter's Load handler assigns them.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace SplInter
{
    [Serializable()]
    public class App : IApp, IDisposable
    {
        private Desktop m_desktop;
        private Delimiter m_trgDelimiter;
        private Delimiter m_splDelimitet;
        private string m_logFileName;
        private SingleInstanceTracker tracker;
        private bool disposed = false;

        public Form MainForm
        {
            // Valid only while Start has a tracker; casts the tracker's enforcer to the Starter
            // form.
            get { return (Starter)tracker.Enforcer; }
        }

        #region Application global data and methods

        public Desktop MyDesktop
        {
            get { return m_desktop; }
            set { m_desktop = value; }
        }

        public string LogFile
        {
            get { return m_logFileName; }
        }

        public Delimiter SplDelimiter
        {
            get { return m_splDelimitet; }
            set { m_splDelimitet = value; }
        }

        public Delimiter TrgDelimiter
        {
            get { return m_trgDelimiter; }
            set { m_trgDelimiter = value; }
        }

        public int ConfigVersion
        {
            // Reads through the desktop, so it throws until Starter has assigned MyDesktop.
            get { return m_desktop.ConfigVersion; }
        }
        #endregion Application global data and methods

        static readonly App instance = new App();

        /// <summary>
        /// An explicit static constructor keeps the runtime from initializing instance early, so
        /// the App is built on first access to the type.
        /// </summary>
        static App()
        {
        }

        App()
        {
            AppManager.Instance.Initialize(this);
        }

        public static App Instance
        {
            get
            {
                return instance;
            }
        }

        #region Application methods

        private ISingleInstanceEnforcer GetSingleInstanceEnforcer()
        {
            return new Starter();
        }

        // Implement IDisposable.
        public void Dispose()
        {
            if (!this.disposed)
            {
                this.disposed = true;
            }
        }

        public void Start(String[] args)
        {
            // Both calls must run before the first form is created, which is why they come before
            // the tracker and Starter.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            try
            {
                // The tracker uses the name given here to tell whether another instance already
                // runs; a SingleInstancingException from it is caught below.
                tracker = new SingleInstanceTracker
                    (
                    "FD Single Instance",
                    new SingleInstanceEnforcerRetriever(GetSingleInstanceEnforcer)
                    );

                if (tracker.IsFirstInstance)
                {
                    try
                    {
                        // m_logFileName starts null, and concatenation treats null as empty, so
                        // the name is just the current long date, time and extension, relative to
                        // the working directory.
                        m_logFileName += System.DateTime.Now.ToLongDateString() + " " + System.DateTime.Now.ToLongTimeString() + ".log";
                        // Colons in the time are turned into spaces, so for example 14:05:09
                        // becomes 14 05 09.
                        m_logFileName = m_logFileName.Replace(':', ' ');

                        if (SplInter.Properties.Settings.Default.LOG_LEVEL > 0)
                        {
                            // Creates the file empty and closes it at once; OpenOrCreate leaves an
                            // existing file of the same name in place.
                            FileStream fs = new FileStream(m_logFileName, FileMode.OpenOrCreate, FileAccess.ReadWrite);
                            fs.Close();
                        }

                        Starter form = (Starter)tracker.Enforcer;
                        // mono shows the 0x0 borderless form as 113x65532 and has no colour key: place it off the screen
                        if (Type.GetType("Mono.Runtime") != null)
                        {
                            form.StartPosition = FormStartPosition.Manual;
                            form.Location = new Point(-32000, -32000);
                        }
                        // The /as switch may appear anywhere in the arguments and starts the form
                        // minimized.
                        if (Array.IndexOf(args, "/as") >= 0)
                        {
                            form.WindowState = FormWindowState.Minimized;
                        }

                        // InitializeComponent hooked Starter_Load earlier, so this handler runs
                        // after the desktop exists. The whole argument array is replayed as one
                        // script command, so args[0] is the command name, for example goto Main.
                        form.Load += delegate(object sender, EventArgs e)
                        {
                            if (args.Length > 0)
                            {
                                form.OnMessageReceived(new MessageEventArgs(args));
                            }
                        };
                        form.FormClosing += delegate(object sender, FormClosingEventArgs e)
                        {
                            this.Dispose();
                        };
                        Application.Run(form);
                    }
                    finally
                    {
                        this.Dispose();
                    }
                }
                else
                {
                    // A previous instance exists, send it the message.
                    if (args.Length > 0)
                    {
                        // Without arguments the second instance sends nothing and just ends.
                        tracker.SendMessageToFirstInstance(args);
                    }
                }
            }
            catch (SingleInstancingException e)
            {
                System.Windows.Forms.MessageBox.Show(
                    "Could not create a SingleInstanceTracker object:\n" + e.Message +
                    "\nApplication will now terminate.\n" + e.InnerException.ToString());
            }
            finally
            {
                if (tracker != null)
                {
                    // Runs on every path, including when the tracker constructor threw and tracker
                    // is still null.
                    tracker.Dispose();
                }
            }
        }

        public static void HandleException(Exception e)
        {
            MessageBox.Show(e.Message + "\r\n" + e.StackTrace);
        }

        #endregion Application methods
    }
}
