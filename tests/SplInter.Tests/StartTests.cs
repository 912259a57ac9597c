/*
 * Checks the state the program reached on start, read through PagesAtStart and CurrentPageAtStart
 * without loading a configuration. It verifies the reopened pages, a desktop filling the primary
 * screen's working area, and the stacking of the program's windows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace SplInter.Tests
{
    [Collection("Program")]
    public class StartTests
    {
        private readonly ProgramFixture m_program;

        public StartTests(ProgramFixture program)
        {
            m_program = program;
        }

        [Fact]
        public void StartReopensTheLastConfigurationOnAFullScreenDesktopAtTheBottom()
        {
            Assert.Equal(new[] { "First", "Second" }, m_program.PagesAtStart);
            Assert.Equal("Second", m_program.CurrentPageAtStart);

            Rectangle bounds = m_program.Ui(() => m_program.Desktop.Bounds);
            Assert.Equal(Screen.PrimaryScreen.WorkingArea, bounds);

            // A smaller index in StackOrder's list is higher on screen. SplDelimiter must be above
            // TrgDelimiter, TrgDelimiter above the desktop, and the desktop at the last index, the
            // bottom of the stack.
            List<IntPtr> order = ProgramFixture.StackOrder();
            IntPtr desktop = m_program.Ui(() => m_program.Desktop.Handle);
            IntPtr trg = m_program.Ui(() => App.Instance.TrgDelimiter.Handle);
            IntPtr spl = m_program.Ui(() => App.Instance.SplDelimiter.Handle);
            Assert.True(order.IndexOf(spl) < order.IndexOf(trg));
            Assert.True(order.IndexOf(trg) < order.IndexOf(desktop));
            Assert.Equal(order.Count - 1, order.IndexOf(desktop));
            // and no other window of the program, such as the main form, is shown over the screen
            // (the delimiters, triggers and splicons are its LayeredWindows)
            List<Control> shown = ProgramFixture.StackOrder(true).ConvertAll(h => m_program.Ui(() => Control.FromHandle(h)));
            Assert.Empty(shown.FindAll(c => !(c is Desktop || c is LayeredWindow)));
        }
    }
}
