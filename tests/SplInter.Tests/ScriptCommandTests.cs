/*
 * Drives the running program through its script commands and checks what each one changes on the
 * desktop. Commands go in two ways: a second program launch passes them as arguments, while
 * Command hands them straight to Starter.ProcessScriptCommand on the UI thread. The tests then
 * poll with WaitFor, because the effects can show up after the call returns.
 */
using System;
using System.Diagnostics;
using System.IO;
using SplInter.Properties;
using Xunit;

namespace SplInter.Tests
{
    [Collection("Program")]
    public class ScriptCommandTests
    {
        private readonly ProgramFixture m_program;
        private SplIcon m_trigger;

        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts from a fresh
        /// commands.spl: page One holds one trigger with a popup, page Two has no triggers, and One
        /// is current.
        /// </summary>
        public ScriptCommandTests(ProgramFixture program)
        {
            m_program = program;
            m_program.NewConfiguration("commands.spl");
            m_program.Ui(() =>
            {
                m_program.Desktop.AddIconPage("One");
                m_trigger = m_program.AddTrigger();
                ConfigurationTests.GivePopup(m_trigger);
                m_program.Desktop.AddIconPage("Two");
                m_program.Desktop.ActivatePageByName("One");
            });
        }

        /// <summary>
        /// Starts the program again, as the README's start command does, and waits for it to end.
        /// </summary>
        private void Launch(string args)
        {
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + typeof(App).Assembly.Location + "\" " + args);
            psi.UseShellExecute = false;
            using (Process p = Process.Start(psi))
            {
                // A launch that keeps running past 30 s fails the test instead of hanging it.
                Assert.True(p.WaitForExit(30000), "the second launch did not end");
            }
        }

        private void Command(params string[] words)
        {
            m_program.Ui(() => m_program.Starter.ProcessScriptCommand(words, false));
        }

        [Fact]
        public void ASecondLaunchHandsItsCommandToTheRunningProgramAndEnds()
        {
            Launch("goto Two");
            Assert.True(m_program.WaitFor(() => m_program.Desktop.currentPageName == "Two"));

            Launch("goto One");
            // No trigger has the id abc, and the empty launch carries no command, so the checks
            // below expect page One and a closed splicon.
            Launch("run abc");
            Launch(string.Empty);
            Assert.True(m_program.WaitFor(() => m_program.Desktop.currentPageName == "One"));
            Assert.False(m_program.Ui(() => m_trigger.Splicon.Visible));
        }

        [Fact]
        public void TheCommandsActOnTheTriggersOfTheCurrentPage()
        {
            string id = m_trigger.UniqueID.ToString();
            Command("hide", id);
            Assert.True(m_program.WaitFor(() => !m_trigger.Visible && !ProgramFixture.WindowOf(m_trigger).Visible));
            Command("show", id);
            Assert.True(m_program.WaitFor(() => m_trigger.Visible && ProgramFixture.WindowOf(m_trigger).Visible));

            Command("run", id);
            Assert.True(m_program.WaitFor(() => m_trigger.Splicon.Visible));
            Command("kill", id);
            Assert.True(m_program.WaitFor(() => !m_trigger.Splicon.Visible && !ProgramFixture.WindowOf(m_trigger.Splicon).Visible));
            // The splicon that open shows must be closed by killall alone.
            Command("open", id);
            Command("killall");
            Assert.True(m_program.WaitFor(() => !m_trigger.Splicon.Visible));

            Command("settrans", id, "50", "0");
            Assert.True(m_program.WaitFor(() => m_trigger.Transparency == 50));

            string program = m_program.Shortcut("system");
            Command("system", program);
            Assert.True(m_program.WaitFor(() => File.Exists(program + ".ran") && new FileInfo(program + ".ran").Length > 0));
            // The script writes its working directory, so this shows that system started it in the
            // test folder.
            Assert.Equal(m_program.Folder, File.ReadAllText(program + ".ran").Trim());

            // The path is kept so opencfg can reopen the same file; the Transparency check then
            // shows the 50 set earlier survived the close and reopen.
            string path = Settings.Default.CONFIG_PATH;
            Command("closecfg");
            Assert.True(m_program.WaitFor(() => m_program.Desktop.ConfBody == null));
            Command("opencfg", path);
            Assert.True(m_program.WaitFor(() => m_program.Desktop.ConfBody != null));
            Assert.Equal(50, m_program.Ui(() => m_program.Desktop.currentPage.Triggers[0].Transparency));
        }
    }
}
