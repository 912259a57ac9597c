/*
 * Tests that a configuration survives being written out and read back, on the one running program
 * that every test of the "Program" collection shares. Each test starts from NewConfiguration and
 * builds pages, triggers and popups on the UI thread through m_program.Ui. It then calls
 * SaveAndReopen, which closes the configuration and opens the same path again, so the checks after
 * it hold only if closing writes the file. Private menu handlers and fields are reached by
 * reflection. Calls that show a modal message box go through Post, and CloseMessageBox answers the
 * box.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using SplInter.Properties;
using Xunit;

namespace SplInter.Tests
{
    [Collection("Program")]
    public class ConfigurationTests
    {
        private readonly ProgramFixture m_program;

        public ConfigurationTests(ProgramFixture program)
        {
            m_program = program;
        }

        private Desktop Desktop
        {
            get { return m_program.Desktop; }
        }

        /// <summary>
        /// A trigger with a popup of the default picture, its positions as the dialog's defaults.
        /// </summary>
        public static Popup GivePopup(SplIcon trg)
        {
            Popup pp = new Popup();
            pp.SetImage(Expose.GetDefault);
            pp.GetPosition(0).Center = new Point(110, 110);
            pp.GetPosition(0).ImageSize = new Size(20, 20);
            pp.GetPosition(1).Center = new Point(300, 200);
            pp.GetPosition(1).ImageSize = new Size(60, 40);
            pp.SetFramesForAll(4);
            pp.SetFrequencyForAll(50);
            pp.UpdateAnimationRectangle();
            trg.SetPopup(true, pp);
            return pp;
        }

        private void SaveAndReopen()
        {
            m_program.Ui(() =>
            {
                // The path is read before the close so that the same file is opened again.
                string path = Settings.Default.CONFIG_PATH;
                Desktop.CloseConfiguration();
                Assert.Null(Desktop.ConfBody);
                Desktop.OpenConfiguration(path);
            });
        }

        [Fact]
        public void PagesTriggersSpliconsSetsAndWallpapersComeBackAfterSaveAndReopen()
        {
            string picture = Path.Combine(m_program.Folder, "wall.png");
            new Bitmap(8, 8).Save(picture, ImageFormat.Png);
            m_program.NewConfiguration("full.spl");
            // The ID counter read here, after every object has been made, must be exceeded after
            // reopening, which shows the counter comes back above all saved IDs.
            int lastID = m_program.Ui(() =>
            {
                Desktop.AddIconPage("A");
                Desktop.SetWallpaper(picture);
                SplIcon a = m_program.AddTrigger();
                Desktop.SetIconTip("tip A", a);
                Group3D set = new Group3D("S");
                // The set gets popups from page A and page B, so after reopening it must link
                // popups of two pages.
                set.Parent = Desktop.ConfBody;
                Desktop.Groups.Add(set);
                set.AddPopup(GivePopup(a));
                Desktop.AddIconPage("B");
                set.AddPopup(GivePopup(m_program.AddTrigger()));
                // Page A is current at save time, so it is the page expected to be current after
                // reopening.
                Desktop.ActivatePageByName("A");
                return Desktop.ObjectUniqueID;
            });

            SaveAndReopen();

            m_program.Ui(() =>
            {
                Assert.Equal(new[] { "A", "B" }, Desktop.Pages.ConvertAll(p => p.Name));
                Assert.Equal("A", Desktop.currentPageName);
                SplIcon a = Desktop.Pages[0].Triggers[0];
                Assert.Equal("tip A", a.IconTip);
                // Same, not just equal: after loading, the trigger, its page and its set point to
                // one popup object rather than to copies.
                Assert.Same(Desktop.Pages[0].Popups[0], a.Splicon);
                Assert.Same(Desktop.Pages[0], a.Splicon.ParentPage);
                Assert.Equal(new Point(300, 200), a.Splicon.GetPosition(1).Center);
                Assert.Equal(new Size(48, 48), a.FirstImage.Size);

                Group3D set = Desktop.Groups[0];
                Assert.Equal(new[] { a.Splicon, Desktop.Pages[1].Popups[0] }, set.Popups);
                Assert.Same(set, a.Splicon.OwnerGroup);

                string copy = Desktop.CurrentWallpaperPath;
                // The wallpaper is kept as a copy under another path with the same bytes.
                Assert.NotEqual(picture, copy);
                Assert.Equal(File.ReadAllBytes(picture), File.ReadAllBytes(copy));
                Assert.True(Desktop.ObjectUniqueID > lastID);
            });

            string firstCopy = m_program.Ui(() => Desktop.CurrentWallpaperPath);
            SaveAndReopen();
            // A second save replaces the copy: the first copy is deleted, the original picture
            // stays, and the new copy exists.
            Assert.False(File.Exists(firstCopy));
            Assert.True(File.Exists(picture));
            Assert.True(File.Exists(m_program.Ui(() => Desktop.CurrentWallpaperPath)));
        }

        [Fact]
        public void ASaveThatFailsOnTheWallpaperKeepsTheLastSavedFile()
        {
            string picture = Path.Combine(m_program.Folder, "kept.png");
            new Bitmap(8, 8).Save(picture, ImageFormat.Png);
            m_program.NewConfiguration("kept.spl");
            m_program.Ui(() =>
            {
                Desktop.AddIconPage("A");
                Desktop.SetWallpaper(picture);
                // This calls the private handler behind the Save menu item by reflection; this
                // save succeeds and gives the bytes compared later.
                ProgramFixture.Call(Desktop, "saveToolStripMenuItem_Click", null, EventArgs.Empty);
            });
            byte[] saved = File.ReadAllBytes(Settings.Default.CONFIG_PATH);
            // with a file where the ApplicationData folder stands, the wallpaper's copy fails
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            // The finally block deletes the blocking file before moving the folder back, since the
            // move needs the name to be free.
            Directory.Move(folder, folder + ".away");
            File.WriteAllText(folder, string.Empty);
            try
            {
                // A change after the good save, so a save that did go through would write
                // different bytes.
                m_program.AddTrigger();
                // Post is used rather than Ui because the failed save shows a modal message box
                // that would hold the UI thread past Ui's wait; CloseMessageBox answers it.
                m_program.Post(() => ProgramFixture.Call(Desktop, "saveToolStripMenuItem_Click", null, EventArgs.Empty));
                m_program.CloseMessageBox();
                Assert.Equal(saved, File.ReadAllBytes(Settings.Default.CONFIG_PATH));
            }
            finally
            {
                File.Delete(folder);
                Directory.Move(folder + ".away", folder);
            }
        }

        [Fact]
        public void PositionsScaleWhenTheScreenSizeChanged()
        {
            m_program.NewConfiguration("scaled.spl");
            m_program.Ui(() =>
            {
                Desktop.AddIconPage("A");
                SplIcon a = m_program.AddTrigger();
                a.SetPosition(100, 50);
                GivePopup(a);
                // saved at a screen half as wide and a quarter as high as this one
                ProgramFixture.SetField(Desktop.ConfBody, "m_screenWidth", Win32Types.Win32.ScreenX / 2);
                ProgramFixture.SetField(Desktop.ConfBody, "m_screenHeight", Win32Types.Win32.ScreenY / 4);
            });

            SaveAndReopen();

            m_program.Ui(() =>
            {
                SplIcon a = Desktop.currentPage.Triggers[0];
                Assert.Equal(new Point(200, 200), new Point(a.Left, a.Top));
                Assert.Equal(new Point(600, 800), a.Splicon.GetPosition(1).Center);
            });
            // After this second reopen the file holds the current screen size, so no scaling
            // applies again and Left stays 200, not 400.
            SaveAndReopen();
            Assert.Equal(200, m_program.Ui(() => Desktop.currentPage.Triggers[0].Left));
        }

        [Fact]
        public void AFileOfAnOlderVersionKeepsItsVersionAndItsFields()
        {
            m_program.NewConfiguration("old.spl");
            m_program.Ui(() =>
            {
                // The header's version is forced to 3 through reflection, so the save writes the
                // file as version 3.
                ProgramFixture.SetField(ProgramFixture.GetField(Desktop, "header"), "m_version", 3);
                Desktop.AddIconPage("A");
                SplIcon a = m_program.AddTrigger();
                a.RunScript = true;
                a.RunShortcut = false;
                a.Transparency = 40;
                GivePopup(a).CloseAfterClick = true;
            });

            SaveAndReopen();

            m_program.Ui(() =>
            {
                Assert.Equal(3, Desktop.ConfigVersion);
                SplIcon a = Desktop.currentPage.Triggers[0];
                Assert.Equal(40, a.Transparency);
                // RunScript and RunShortcut come back as false and true, the reverse of what was
                // set, while Transparency and CloseAfterClick keep their values; the test expects
                // a version-3 file not to carry the first two.
                Assert.False(a.RunScript);
                Assert.True(a.RunShortcut);
                Assert.True(a.Splicon.CloseAfterClick);
            });
        }

        [Fact]
        public void AFileThatIsNotAConfigurationIsRefusedAndTheProgramGoesOn()
        {
            string path = Path.Combine(m_program.Folder, "notes.txt");
            File.WriteAllText(path, "not a configuration");
            m_program.Ui(() => Desktop.CloseConfiguration());

            // Post is used because the refusal shows a modal message box.
            m_program.Post(() => Desktop.OpenConfiguration(path));
            string message = m_program.CloseMessageBox();

            Assert.Contains(string.Format(Resources.STR_FILE_OPEN_FAILED, path, string.Empty), message);
            // The refused open leaves no configuration, and the lines below check that a new one
            // still works afterwards.
            Assert.True(m_program.WaitFor(() => Desktop.ConfBody == null));
            m_program.NewConfiguration("after.spl");
            m_program.Ui(() => Desktop.AddIconPage("A"));
            Assert.Equal("A", m_program.Ui(() => Desktop.currentPageName));
        }

        [Fact]
        public void DeletingTheOtherPagesClosesTheirWindowsAndKeepsTheCurrentPage()
        {
            m_program.NewConfiguration("pages.spl");
            m_program.Ui(() =>
            {
                Desktop.AddIconPage("A");
                GivePopup(m_program.AddTrigger());
                Desktop.AddIconPage("B");
                SplIcon b = m_program.AddTrigger();
                GivePopup(b);
                Desktop.AddIconPage("C");
                GivePopup(m_program.AddTrigger());
                Desktop.ActivatePageByName("B");

                // This calls the handler behind the menu item that deletes every page but the
                // current one, by reflection, while B is current.
                ProgramFixture.Call(Desktop, "deleteAllThePagesButTheCurrentOneToolStripMenuItem_Click", null, EventArgs.Empty);

                Assert.Equal("B", Desktop.currentPageName);
                Assert.Single(Desktop.Pages);
                Assert.Same(b, Desktop.currentPage.Triggers[0]);
                Assert.Same(b.Splicon, Desktop.currentPage.Popups[0]);
                // The Pages menu is read from a private field; its drop-down must now list only B.
                ToolStripMenuItem pages = (ToolStripMenuItem)ProgramFixture.GetField(Desktop, "pagesToolStripMenuItem");
                Assert.Equal("B", pages.DropDownItems[0].Text);
                Assert.Single(pages.DropDownItems);
            });
        }
    }
}
