/*
 * Checks splicons, the Popup a trigger opens, in four ways. It creates one through
 * SpliconConfiguration and checks its animated opening and closing between two stored positions.
 * It also checks OK on an open splicon and a click on it. The constructor gives each test a fresh
 * splicons.spl with page A and one trigger, m_trigger; the later tests get the splicon from
 * ConfigurationTests.GivePopup.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SplInter.Properties;
using Xunit;

namespace SplInter.Tests
{
    [Collection("Program")]
    public class SpliconTests
    {
        private readonly ProgramFixture m_program;
        private SplIcon m_trigger;

        public SpliconTests(ProgramFixture program)
        {
            m_program = program;
            m_program.NewConfiguration("splicons.spl");
            m_program.Ui(() => m_program.Desktop.AddIconPage("A"));
            m_trigger = m_program.AddTrigger();
        }

        [Fact]
        public void TheSpliconDialogGivesTheTriggerASpliconThatAClickAnimatesOpenAndClosed()
        {
            Popup pp = m_program.Ui(() =>
            {
                SpliconConfiguration dlg = new SpliconConfiguration(m_trigger);
                dlg.Show();
                ProgramFixture.Field<CheckBox>(dlg, "chboxEnabled").Checked = true;
                ProgramFixture.Field<NumericUpDown>(dlg, "nmFrames").Value = 10;
                ProgramFixture.Field<NumericUpDown>(dlg, "nmFrequency").Value = 20;
                ProgramFixture.Call(dlg, "btnOK_Click", null, EventArgs.Empty);
                return m_trigger.Splicon;
            });
            Assert.NotNull(pp);
            Assert.Equal(new Point(110, 110), pp.GetPosition(0).Center);
            Assert.Equal(new Point(210, 210), pp.GetPosition(1).Center);
            Form window = m_program.Ui(() => ProgramFixture.WindowOf(pp));

            m_program.Ui(() => m_trigger.RunByMouse());
            // The window is 20 by 20 around each centre. Centre (110,110) therefore gives the
            // closed rectangle at (100,100), and centre (210,210) gives the open one at (200,200).
            Rectangle start = new Rectangle(100, 100, 20, 20);
            Rectangle end = new Rectangle(200, 200, 20, 20);
            HashSet<Rectangle> seen = new HashSet<Rectangle>();
            // Every poll records the window bounds, and the wait ends when the open rectangle is
            // reached. The set must then hold a rectangle whose X lies strictly between 100 and
            // 200, which shows the move was animated rather than a jump.
            Assert.True(m_program.WaitFor(() => seen.Add(window.Bounds) && window.Bounds == end));
            Assert.Contains(seen, r => r.X > start.X && r.X < end.X);
            Assert.True(m_program.Ui(() => pp.Visible && window.Visible));

            List<IntPtr> order = ProgramFixture.StackOrder();
            int splicon = order.IndexOf(m_program.Ui(() => window.Handle));
            // A smaller index in StackOrder's list is higher on screen, so the open splicon must
            // lie below SplDelimiter and above TrgDelimiter.
            Assert.True(order.IndexOf(m_program.Ui(() => App.Instance.SplDelimiter.Handle)) < splicon);
            Assert.True(splicon < order.IndexOf(m_program.Ui(() => App.Instance.TrgDelimiter.Handle)));

            m_program.Ui(() => m_trigger.RunByMouse());
            Assert.True(m_program.WaitFor(() => !window.Visible && window.Bounds == start));
            Assert.False(m_program.Ui(() => pp.Visible));
        }

        [Fact]
        public void OkInTheConfigurationOfAnOpenSpliconClosesItAndKeepsItsPositions()
        {
            Popup pp = m_program.Ui(() => ConfigurationTests.GivePopup(m_trigger));
            m_program.Ui(() =>
            {
                pp.GetPosition(1).Angle = 30;
                pp.Run(null);
            });
            // Position 1 gets angle 30 before opening. The wait ends once the window stands at the
            // frame rectangle built from position 1 to itself at step 0.
            Assert.True(m_program.WaitFor(() => ProgramFixture.WindowOf(pp).Bounds == pp.GetFrameRectangle(pp.GetPosition(1), pp.GetPosition(1), 0)));
            SpliconConfiguration dlg = m_program.Ui(() => new SpliconConfiguration(pp));
            m_program.Ui(() => dlg.Show());

            // OK on an open splicon raises a message box, so it is posted. The box must contain
            // STR_SPLICON_WILL_BE_KILLED before the splicon, its window and the dialog hide.
            m_program.Post(() => ProgramFixture.Call(dlg, "btnOK_Click", null, EventArgs.Empty));

            Assert.Contains(Resources.STR_SPLICON_WILL_BE_KILLED, m_program.CloseMessageBox());
            Assert.True(m_program.WaitFor(() => !pp.Visible && !ProgramFixture.WindowOf(pp).Visible && !dlg.Visible));
            m_program.Ui(() =>
            {
                Assert.Equal(new Point(110, 110), pp.GetPosition(0).Center);
                Assert.Equal(new Point(300, 200), pp.GetPosition(1).Center);
                Assert.Equal(new Size(60, 40), pp.GetPosition(1).ImageSize);
                Assert.Equal(30, pp.GetPosition(1).Angle);
                Assert.Equal(4, pp.CurrentFramesCount);
            });
        }

        [Fact]
        public void AClickOnAnOpenSpliconRunsItsShortcutAndClosesIt()
        {
            string ran = m_program.Ui(() =>
            {
                Popup pp = ConfigurationTests.GivePopup(m_trigger);
                pp.AssociatedFilePath = m_program.Shortcut("splicon");
                pp.CloseAfterClick = true;
                m_trigger.RunByMouse();
                return pp.AssociatedFilePath + ".ran";
            });
            Form window = m_program.Ui(() => ProgramFixture.WindowOf(m_trigger.Splicon));
            // Position 1 has centre (300,200) and size 60 by 40, so the open window's corner is at
            // (270,180), and the xdotool click at (300,200) lands on its centre.
            Assert.True(m_program.WaitFor(() => window.Bounds == new Rectangle(270, 180, 60, 40)));

            ProgramFixture.Xdotool("mousemove 300 200 click 1");

            // A file at the shortcut's path plus .ran marks that the shortcut ran. Because
            // CloseAfterClick is set, the splicon must then close.
            Assert.True(m_program.WaitFor(() => File.Exists(ran)));
            Assert.True(m_program.WaitFor(() => !window.Visible && !m_trigger.Splicon.Visible));
        }
    }
}
