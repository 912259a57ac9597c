/*
 * Checks triggers, the SplIcon windows on a desktop page. It covers placement and stacking, a
 * click and a drag driven through xdotool, deletion, the properties dialog's image and path
 * handling, and frame animation with a transparency fade. Before each test the constructor loads a
 * fresh triggers.spl with page A and sets the desktop's offsetX and offsetY to 20. It then adds
 * triggers m_a and m_b, which puts m_a at (20,20).
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace SplInter.Tests
{
    [Collection("Program")]
    public class TriggerTests
    {
        private readonly ProgramFixture m_program;
        private SplIcon m_a;
        private SplIcon m_b;

        public TriggerTests(ProgramFixture program)
        {
            m_program = program;
            m_program.NewConfiguration("triggers.spl");
            m_program.Ui(() =>
            {
                m_program.Desktop.AddIconPage("A");
                ProgramFixture.SetField(m_program.Desktop, "offsetX", 20);
                ProgramFixture.SetField(m_program.Desktop, "offsetY", 20);
            });
            m_a = m_program.AddTrigger();
            m_b = m_program.AddTrigger();
        }

        [Fact]
        public void AddATriggerShowsItAtTheNextSpotBetweenItsDelimiterAndTheDesktop()
        {
            Form window = m_program.Ui(() => ProgramFixture.WindowOf(m_b));
            // m_b takes the next spot to the right of m_a, 58 pixels further along, for a 48 by 48
            // trigger window.
            Assert.Equal(new Point(78, 20), m_program.Ui(() => new Point(m_b.Left, m_b.Top)));
            Assert.Equal(new Rectangle(78, 20, 48, 48), m_program.Ui(() => window.Bounds));
            Assert.True(m_program.Ui(() => window.Visible));

            List<IntPtr> order = ProgramFixture.StackOrder();
            int trigger = order.IndexOf(m_program.Ui(() => window.Handle));
            Assert.True(order.IndexOf(m_program.Ui(() => App.Instance.TrgDelimiter.Handle)) < trigger);
            Assert.True(trigger < order.IndexOf(m_program.Ui(() => m_program.Desktop.Handle)));
        }

        [Fact]
        public void AClickRunsTheShortcutAndTheScriptAndADragMovesTheTrigger()
        {
            string ran = Path.Combine(m_program.Folder, "click.ran");
            // The marker file is deleted first, so only this run can make it appear.
            File.Delete(ran);
            m_program.Ui(() =>
            {
                m_a.ShortcutPath = m_program.Shortcut("click");
                m_a.RunScript = true;
                // The script hides m_b by its UniqueID, waits, then shows it again. The test
                // therefore waits first for m_b and its window to be hidden, then for both to be
                // visible.
                m_a.Script = string.Format("hide {0}\r\ndelay 500\r\n\"show\" {0}", m_b.UniqueID);
            });

            // (44,44) is the centre of m_a: its corner (20,20) plus half of 48.
            ProgramFixture.Xdotool("mousemove 44 44 click 1");

            Assert.True(m_program.WaitFor(() => File.Exists(ran)));
            Assert.True(m_program.WaitFor(() => !m_b.Visible && !ProgramFixture.WindowOf(m_b).Visible));
            Assert.True(m_program.WaitFor(() => m_b.Visible && ProgramFixture.WindowOf(m_b).Visible));

            File.Delete(ran);
            // The drag presses at (44,44), passes (60,60) and releases at (144,104), a move of
            // (100,60). m_a must therefore end at (120,80) with its window. The marker deleted
            // just before must stay absent, showing the drag did not run the shortcut.
            ProgramFixture.Xdotool("mousemove 44 44 mousedown 1");
            ProgramFixture.Xdotool("mousemove 60 60");
            ProgramFixture.Xdotool("mousemove 144 104 mouseup 1");
            Assert.True(m_program.WaitFor(() => m_a.Left == 120 && m_a.Top == 80));
            Assert.Equal(new Point(120, 80), m_program.Ui(() => ProgramFixture.WindowOf(m_a).Location));
            Assert.False(File.Exists(ran));
        }

        [Fact]
        public void DeleteRemovesTheTriggerWithItsWindowAndSplicon()
        {
            Popup pp = m_program.Ui(() => ConfigurationTests.GivePopup(m_b));
            Form window = m_program.Ui(() => ProgramFixture.WindowOf(m_b));
            Form spliconWindow = m_program.Ui(() => ProgramFixture.WindowOf(pp));

            m_program.Ui(() => m_program.Desktop.DeleteIcon(m_b));

            m_program.Ui(() =>
            {
                Assert.Equal(new[] { m_a }, m_program.Desktop.currentPage.Triggers);
                Assert.Empty(m_program.Desktop.currentPage.Popups);
                Assert.True(window.IsDisposed);
                Assert.True(spliconWindow.IsDisposed);
            });
        }

        /// <summary>
        /// Clicks the dialog's custom image button and opens the file in the file dialog.
        /// </summary>
        private void ChooseImage(TriggerPropeties dlg, string path)
        {
            FileDialog files = m_program.Ui(() => ProgramFixture.Field<FileDialog>(dlg, "customImageDialog"));
            files.InitialDirectory = Path.GetDirectoryName(path);
            // Reads a non-public instance field of FileDialog by name; the test uses it to reach
            // the dialog's form, file name box and open button.
            Func<string, object> field = name => typeof(FileDialog).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(files);
            // The click that opens the file dialog is posted rather than run through Ui. The test
            // then waits for the dialog's form to become visible.
            m_program.Post(() => ProgramFixture.Call(dlg, "btnCustomImage_Click", null, EventArgs.Empty));
            Assert.True(m_program.WaitFor(() => ((Form)field("form")).Visible));
            m_program.Ui(() =>
            {
                ((ComboBox)field("fileNameComboBox")).Text = path;
                ((Button)field("openSaveButton")).PerformClick();
            });
            Assert.True(m_program.WaitFor(() => !((Form)field("form")).Visible));
        }

        [Fact]
        public void TriggerPropertiesKeepTheIconsImageWhenAPictureFailsToLoadAndTakeABlankPath()
        {
            // named so that mono's file dialog lists no picture: its thumbnail thread fails when
            // the dialog closes before the thumbnails are made
            string folder = Directory.CreateDirectory(Path.Combine(m_program.Folder, "pictures")).FullName;
            string good = Path.Combine(folder, "good.picture");
            new Bitmap(30, 20).Save(good, ImageFormat.Png);
            string bad = Path.Combine(folder, "bad.picture");
            File.WriteAllText(bad, "not a picture");
            Bitmap own = m_program.Ui(() => m_a.FirstImage);
            TriggerPropeties dlg = m_program.Ui(() => new TriggerPropeties(m_a));

            ChooseImage(dlg, good);
            ChooseImage(dlg, bad);
            // Choosing the file that fails to load raises a message box, which is closed here.
            m_program.CloseMessageBox();

            m_program.Ui(() =>
            {
                // After both choices, OK must leave m_a's first image the very same Bitmap object
                // as before. A path of only spaces must be saved as an empty ShortcutPath.
                ProgramFixture.Field<TextBox>(dlg, "tboxPATH").Text = "  ";
                ProgramFixture.Call(dlg, "btnOK_Click", null, EventArgs.Empty);
                Assert.Same(own, m_a.FirstImage);
                Assert.Equal(string.Empty, m_a.ShortcutPath);
            });
        }

        [Fact]
        public void AnAnimatedTriggerStepsThroughItsFramesAndFadesToTheLevelAsked()
        {
            HashSet<Bitmap> seen = new HashSet<Bitmap>();
            m_program.Ui(() =>
            {
                m_a.ResetFrames();
                m_a.AddBitmap(Expose.GetDefault);
                m_a.AddBitmap(Expose.GetDefault);
                m_a.AddBitmap(Expose.GetDefault);
                m_a.Speed = 20;
                m_a.StartAnimation();
            });
            // Each poll records CurrentFrame, and the wait ends once three distinct Bitmap objects
            // have been seen, as many as frames were added.
            Assert.True(m_program.WaitFor(() => seen.Add(m_a.CurrentFrame) && seen.Count == 3));

            m_program.Ui(() => m_program.Desktop.SetTrigTrans(m_a.UniqueID, 60, 600));
            // The fade is checked in two waits. A value strictly between 0 and 60 shows the change
            // is gradual, and the value must then reach exactly 60.
            Assert.True(m_program.WaitFor(() => m_a.Transparency > 0 && m_a.Transparency < 60));
            Assert.True(m_program.WaitFor(() => m_a.Transparency == 60));
        }
    }
}
