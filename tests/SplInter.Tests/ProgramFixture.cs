using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using SplInter.Properties;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SplInter.Tests
{
    [CollectionDefinition("Program")]
    public class ProgramCollection : ICollectionFixture<ProgramFixture>
    {
    }

    /// <summary>
    /// Starts the program as a user does (App.Start, on a UI thread of its own) with a last
    /// configuration of two pages, and ends it through the tray menu's Exit.
    /// </summary>
    public sealed class ProgramFixture : IDisposable
    {
        public readonly string Folder;
        public readonly List<string> PagesAtStart = new List<string>();
        public string CurrentPageAtStart;
        private readonly Thread m_ui;

        public ProgramFixture()
        {
            Folder = Path.Combine(Path.GetTempPath(), "splinter-tests");
            Directory.CreateDirectory(Folder);
            string startConfig = Path.Combine(Folder, "start.spl");
            ConfigurationBody body = new ConfigurationBody();
            body.AddIconPage("First");
            body.AddIconPage("Second");
            body.CurrentPageNumber = 1;
            using (Stream s = File.Create(startConfig))
            {
                BinaryFormatter f = new BinaryFormatter();
                f.Serialize(s, new ConfigurationHeader("start.spl"));
                f.Serialize(s, body);
            }
            Settings.Default.CONFIG_PATH = startConfig;

            m_ui = new Thread(() => App.Instance.Start(new string[0]));
            m_ui.SetApartmentState(ApartmentState.STA);
            m_ui.Start();
            Stopwatch sw = Stopwatch.StartNew();
            while (App.Instance.MyDesktop == null || !App.Instance.MyDesktop.IsHandleCreated)
            {
                if (sw.ElapsedMilliseconds > 20000)
                    throw new TimeoutException("The program did not start.");
                Thread.Sleep(50);
            }
            // mono runs invokes while it maps a window, so wait for the end of Starter's Load, which
            // sets m_desktop once Desktop's Load has opened the last configuration
            FieldInfo started = typeof(Starter).GetField("m_desktop", BindingFlags.Static | BindingFlags.NonPublic);
            Assert.True(WaitFor(() => started.GetValue(null) != null && Desktop.ConfBody != null), "the last configuration did not open");
            Ui(() =>
            {
                foreach (IconPage pg in Desktop.Pages)
                    PagesAtStart.Add(pg.Name);
                CurrentPageAtStart = Desktop.currentPageName;
            });
        }

        public Starter Starter
        {
            get { return (Starter)App.Instance.MainForm; }
        }

        public Desktop Desktop
        {
            get { return App.Instance.MyDesktop; }
        }

        /// <summary>
        /// Runs the function on the UI thread; a message box that blocks it for 20 s is closed
        /// and reported.
        /// </summary>
        public T Ui<T>(Func<T> f)
        {
            if (!Starter.InvokeRequired)
                return f();
            IAsyncResult r = Starter.BeginInvoke(f);
            if (!r.AsyncWaitHandle.WaitOne(20000))
                throw new TimeoutException("The UI thread is blocked: " + CloseMessageBox());
            return (T)Starter.EndInvoke(r);
        }

        public void Ui(Action a)
        {
            Ui(() => { a(); return true; });
        }

        /// <summary>
        /// Runs the action on the UI thread without waiting, for one that opens a modal dialog.
        /// </summary>
        public void Post(Action a)
        {
            Starter.BeginInvoke(a);
        }

        public bool WaitFor(Func<bool> condition, int ms = 5000)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (sw.ElapsedMilliseconds < ms)
            {
                if (Ui(condition))
                    return true;
                Thread.Sleep(20);
            }
            return false;
        }

        /// <summary>
        /// Waits for a message box, closes it with the answer and returns its text.
        /// </summary>
        public string CloseMessageBox(DialogResult answer = DialogResult.OK)
        {
            Form box = null;
            Assert.True(WaitFor(() => (box = FindForm("MessageBox")) != null), "no message box");
            return Ui(() =>
            {
                string text = string.Empty;
                foreach (FieldInfo fi in box.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
                    if (fi.FieldType == typeof(string))
                        text += fi.GetValue(box) + "\n";
                // a modal form closes when given its result
                box.DialogResult = answer;
                return text;
            });
        }

        private static Form FindForm(string typeName)
        {
            foreach (Form f in Application.OpenForms)
                if (f.GetType().Name.Contains(typeName) && f.Visible)
                    return f;
            return null;
        }

        /// <summary>
        /// What the tray menu's New does once the user has named the file.
        /// </summary>
        public void NewConfiguration(string name)
        {
            string path = Path.Combine(Folder, name);
            Ui(() =>
            {
                Desktop.CloseConfiguration();
                Settings.Default.CONFIG_PATH = path;
                File.Create(path).Close();
                SetField(Desktop, "header", new ConfigurationHeader(name));
                SetField(Desktop, "body", new ConfigurationBody());
            });
        }

        public SplIcon AddTrigger()
        {
            return Ui(() =>
            {
                Call(Desktop, "addTriggerToolStripMenuItem_Click", null, EventArgs.Empty);
                return Desktop.currentPage.Triggers[Desktop.currentPage.Triggers.Count - 1];
            });
        }

        public static Form WindowOf(object triggerOrPopup)
        {
            return (Form)GetField(triggerOrPopup, "m_myForm");
        }

        /// <summary>
        /// An executable shell script in the test folder that writes the folder it was started
        /// in to the file name.ran beside it.
        /// </summary>
        public string Shortcut(string name)
        {
            string path = Path.Combine(Folder, name);
            File.WriteAllText(path, "#!/bin/sh\npwd > \"$0.ran\"\n");
            RunTool("chmod", "+x " + path);
            return path;
        }

        public static void Xdotool(string args)
        {
            RunTool("xdotool", args);
            Thread.Sleep(100);
        }

        public static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
        }

        public static object GetField(object target, string field)
        {
            return target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        public static T Field<T>(object target, string field)
        {
            return (T)GetField(target, field);
        }

        public static void SetField(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        /// <summary>
        /// The program's top-level X windows from the top of the stack down, each given by the
        /// handle of the form inside it (xwininfo lists the root's children top first); with
        /// shownOnly, only those that are mapped and lie over the screen.
        /// </summary>
        public static List<IntPtr> StackOrder(bool shownOnly = false)
        {
            List<IntPtr> order = new List<IntPtr>();
            string output = RunTool("xwininfo", "-root -tree");
            string[] lines = output.Split('\n');
            for (int i = 0; i < lines.Length - 2; i++)
            {
                if (lines[i].StartsWith("     0x") && lines[i + 1].Trim().StartsWith("1 child"))
                {
                    string inner = lines[i + 2].Trim().Split(' ')[0];
                    if (shownOnly)
                    {
                        Match g = Regex.Match(lines[i], @"(\d+)x(\d+)\+(-?\d+)\+(-?\d+)");
                        Func<int, int> n = k => int.Parse(g.Groups[k].Value);
                        Rectangle r = new Rectangle(n(3), n(4), n(1), n(2));
                        if (!r.IntersectsWith(Screen.PrimaryScreen.Bounds) || !RunTool("xwininfo", "-id " + inner).Contains("IsViewable"))
                            continue;
                    }
                    order.Add(new IntPtr(Convert.ToInt64(inner, 16)));
                }
            }
            return order;
        }

        public static string RunTool(string file, string args)
        {
            ProcessStartInfo psi = new ProcessStartInfo(file, args);
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            using (Process p = Process.Start(psi))
            {
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return output;
            }
        }

        public void Dispose()
        {
            Ui(() => Call(Desktop, "exitToolStripMenuItem_Click", null, EventArgs.Empty));
            bool ended = m_ui.Join(20000);
            Directory.Delete(Folder, true);
            if (!ended)
                throw new TimeoutException("Exit did not end the program.");
        }
    }
}
