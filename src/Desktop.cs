/*
 * Shows a borderless, layered window over the screen's working area. The window holds one
 * configuration of icon pages and is run from the tray icon's context menu. A configuration is a
 * header and a body, read from and written to one binary file whose path lives in the application
 * settings. The Pages drop-down menu holds one item per page in the same order as
 * body.m_iconPages, so body.CurrentPageNumber picks both the checked menu item and the page that
 * OnPaint draws. Public methods let other code add, rename, switch and cycle pages, and pass
 * trigger commands on to the current page. Closing the form saves the configuration and disposes
 * its header and body.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Drawing;
using SplInter.Properties;
using SplInter.Dialogs;
using Gma.UserActivityMonitor;

namespace SplInter
{
    public class Desktop : Form
    {
        /// <summary>
        /// Both are null while no configuration is open, and most members below check body for null
        /// before using either one.
        /// </summary>
        ConfigurationHeader header;
        ConfigurationBody body;
        /// <summary>
        /// Scale factors read from the body in OpenExisting and passed to each page when its
        /// triggers are restored.
        /// </summary>
        private float XRatio = 1.0f;
        private float YRatio = 1.0f;

        private System.ComponentModel.IContainer components = null;
        private NotifyIcon MyNotifyIcon;
        private ContextMenuStrip ctxtTrayIconMenu;
        private ToolStripMenuItem exitToolStripMenuItem;
        private ToolStripMenuItem addIconToolStripMenuItem;
        private ToolStripMenuItem pagesToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem addAPageToolStripMenuItem;
        private ToolStripMenuItem deleteCurrentPageToolStripMenuItem;
        private ToolStripMenuItem currPagePropToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem dModeToolStripMenuItem;
        private ToolStripMenuItem dGroupsToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator4;
        private OpenFileDialog openConfigFile;
        private ToolStripMenuItem saveAsToolStripMenuItem;
        private ToolStripMenuItem openToolStripMenuItem;
        private ToolStripMenuItem closeToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem saveToolStripMenuItem;
        private SaveFileDialog saveConfigFileAs;
        private ToolStripMenuItem newToolStripMenuItem;
        private ToolStripMenuItem deleteAllThePagesButTheCurrentOneToolStripMenuItem;

        public Desktop()
        {
            InitializeComponent();
            openConfigFile.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        }

        /// <summary>
        /// Centres Message on the screen using the size the Message setter measured. For example,
        /// with ScreenX 1920 and m_msgWidth 199, x is (1920-199)/2 = 860 by integer division. The
        /// point is then mapped to client coordinates. It draws nothing when there is no message or
        /// the repaint region misses MessageRect.
        /// </summary>
        public void drawMessage(PaintEventArgs e)
        {
            if (string.IsNullOrEmpty(Message))
                return;
            if (Rectangle.Intersect(MessageRect, e.ClipRectangle).IsEmpty)
                return;
            SolidBrush brush = new SolidBrush(Color.Cyan);
            Point pnt = new Point((Win32Types.Win32.ScreenX - m_msgWidth) / 2, (Win32Types.Win32.ScreenY - m_msgHeight) / 2);
            e.Graphics.DrawString(Message, Expose.CommentFont, brush, PointToClient(pnt));
        }

        /// <summary>
        /// Draws only the current page and skips the base paint. With no open configuration, or one
        /// without pages, nothing is drawn.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (null == body)
                return;
            if (false == body.NoPages)
                currentPage.Draw(e);
        }

        protected override void OnResize(EventArgs e)
        {
        }

        protected override CreateParams CreateParams
        {
            get
            {
                // CreateParams is read when the window handle is created, so the layered extended
                // style is present from the start.
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x00080000; // WS_EX_LAYERED
                return cp;
            }
        }

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            // Once allowPositionChange is false, every position change request gets flags added so
            // the window keeps its place and z-order and does not take activation. The structure
            // is written back to the message in both cases, and base.WndProc still runs.
            if (m.Msg == 0x0046) // WM_WINDOWPOSCHANGING
            {
                Win32Types.WindowPos pos = (Win32Types.WindowPos)Marshal.PtrToStructure(m.LParam, typeof(Win32Types.WindowPos));
                if (!allowPositionChange)
                {
                    pos.flags |= (uint)Win32Types.SetWindowPosFlags.SWP_NOZORDER;
                    pos.flags |= (uint)Win32Types.SetWindowPosFlags.SWP_NOMOVE;
                    pos.flags |= (uint)Win32Types.SetWindowPosFlags.SWP_NOOWNERZORDER;
                    pos.flags |= (uint)Win32Types.SetWindowPosFlags.SWP_NOACTIVATE;
                }
                Marshal.StructureToPtr(pos, m.LParam, true);
                m.Result = IntPtr.Zero;
            }

            base.WndProc(ref m);
        }

        /// <summary>
        /// Starts true so Desktop_Load can place and size the window. Desktop_Activated clears it,
        /// and nothing here sets it back.
        /// </summary>
        private bool allowPositionChange = true;
        private string m_workingDirectory = string.Empty;

        private void Desktop_Activated(object sender, EventArgs e)
        {
            allowPositionChange = false;
        }
        
        private void Desktop_Load(object sender, EventArgs e)
        {
            // The client area is shrunk to 1x1 first, so m_drawingArea is a 1x1 bitmap. Here it is
            // only a source of Graphics objects for measuring and laying out text and icons.
            this.ClientSize = new Size(1, 1);
            m_drawingArea = new Bitmap(ClientRectangle.Width, ClientRectangle.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            // The form then covers the working area of its screen, and equal minimum and maximum
            // sizes lock that size.
            this.Location = Screen.FromControl(this).WorkingArea.Location;
            this.Size = Screen.FromControl(this).WorkingArea.Size;
            this.MinimumSize = this.Size;
            this.MaximumSize = this.MinimumSize;
            // Reloads the configuration whose path was stored in the settings. If that file no
            // longer exists, nothing is opened.
            OpenExisting();
        }

        private void Desktop_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Settings are saved before CloseConfiguration clears CfgPath. The stored CONFIG_PATH
            // therefore still names the open file, and the next start reopens it.
            Settings.Default.Save();
            CloseConfiguration();
        }

        private Bitmap m_drawingArea;
        private void enableTrayMenuItems()
        {
            // Rebuilt every time the tray menu opens. New and Open need no configuration to be
            // open. Save, Save As, Close, Add a Page and Immersion need one. Page and trigger
            // items also need at least one page.
            bool isOpen = null != body;
            bool pagesAvailable = isOpen ? !body.NoPages : false;

            newToolStripMenuItem.Enabled = !isOpen;
            openToolStripMenuItem.Enabled = !isOpen;
            saveToolStripMenuItem.Enabled = isOpen;
            saveAsToolStripMenuItem.Enabled = isOpen;
            closeToolStripMenuItem.Enabled = isOpen;

            pagesToolStripMenuItem.Enabled = pagesAvailable;
            deleteCurrentPageToolStripMenuItem.Enabled = pagesAvailable;
            deleteAllThePagesButTheCurrentOneToolStripMenuItem.Enabled = pagesAvailable;
            currPagePropToolStripMenuItem.Enabled = pagesAvailable;
            addIconToolStripMenuItem.Enabled = pagesAvailable;
            dModeToolStripMenuItem.Checked = Settings.Default.MODE_3D;
            dGroupsToolStripMenuItem.Enabled = pagesAvailable;
            addAPageToolStripMenuItem.Enabled = isOpen;
            dModeToolStripMenuItem.Enabled = isOpen;
            exitToolStripMenuItem.Enabled = true;
        }

        private void ctxtTrayIconMenu_Opening(object sender, CancelEventArgs e)
        {
            enableTrayMenuItems();
        }

        /// <summary>
        /// FileMode.Create makes an empty file, truncating any file already at that path. A fresh
        /// header named after the file and an empty body are then built in memory. No page or menu
        /// item exists until a page is added.
        /// </summary>
        private void newToolStripMenuItem_Click(object sender, EventArgs e)
        {
            saveConfigFileAs.Title = "New";
            saveConfigFileAs.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            saveConfigFileAs.FileName = Resources.STR_DEFAULT_STORAGE;
            if (DialogResult.OK != saveConfigFileAs.ShowDialog())
                return;
            CfgPath = saveConfigFileAs.FileName;
            try
            {
                Stream theWriteStream = System.IO.File.Open(CfgPath, FileMode.Create);
                theWriteStream.Close();
                header = new ConfigurationHeader(Path.GetFileName(CfgPath));
                body = new ConfigurationBody();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (DialogResult.OK != openConfigFile.ShowDialog())
                return;
            CfgPath = openConfigFile.FileName;
            // Open is enabled only while nothing is open, so no current configuration needs to be
            // closed first.
            OpenExisting();
        }

        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CloseConfiguration();
        }

        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveConfiguration();
        }

        private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            saveConfigFileAs.Title = "Safe As";
            saveConfigFileAs.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            saveConfigFileAs.FileName = Path.GetFileName(CfgPath);
            if (DialogResult.OK != saveConfigFileAs.ShowDialog())
                return;
            // The new path replaces the stored setting, so later Saves and the next start use it.
            CfgPath = saveConfigFileAs.FileName;
            SaveConfiguration();
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing, which saves and closes the configuration before the
            // application exits.
            this.Close();
            Application.Exit();
        }

        /// <summary>
        /// Placement cursor for new triggers. It carries over between calls and is not part of the
        /// configuration.
        /// </summary>
        private int offsetX = 20;
        private int offsetY = 20;
        /// <summary>
        /// Places each new trigger at the cursor, then moves the cursor right by the icon width
        /// plus 10. For example, with a 48-pixel icon on a 1920-pixel screen, the 32nd add moves
        /// offsetX to 20+32*58 = 1876, and 1876+48 &gt; 1920. The cursor then wraps to x 20 on the
        /// next row. When a row would not fit vertically, it returns to the top-left corner.
        /// </summary>
        private void addTriggerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (null == body)
                return;
            if (body.NoPages)
                return;
            Graphics g = Graphics.FromImage(m_drawingArea);
            Bitmap ico = Expose.GetDefault;
            int posY = offsetY;
            int posX = offsetX;

            SplIcon newIcon = currentPage.AddTrigger(posX, posY, ico, g);

            g.Dispose();
            g = null;
            // Only the new icon's rectangle is repainted, not the whole form.
            this.Invalidate(newIcon.DrawRect);

            offsetX += ico.Width + 10;
            if (offsetX + ico.Width > Win32Types.Win32.ScreenX)
            {
                offsetX = 20;
                offsetY += ico.Height + 10;
            }
            if (offsetY + ico.Height > Win32Types.Win32.ScreenY)
            {
                offsetX = 20;
                offsetY = 20;
            }
        }

        private void pageMenuItem_Click(object sender, EventArgs e)
        {
            if (null == body)
                return;
            // The clicked item's position in the drop-down is used as the page index, which relies
            // on the menu and page list staying in the same order.
            int index = pagesToolStripMenuItem.DropDownItems.IndexOf((ToolStripMenuItem)sender);
            if (index < 0 || index >= body.m_iconPages.Count)
                return;
            ActivatePageByIndex(index);
        }

        private void addAPageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PageProperties dlg = new PageProperties(this, false);
            dlg.ShowDialog();
        }

        /// <summary>
        /// Removes the menu item and the page at the same index, so the two lists stay aligned.
        /// CurrentPageNumber is left unchanged, so callers must set it afterwards. Indexes past the
        /// end are ignored.
        /// </summary>
        private void deletePage(int pageIndex)
        {
            if (body.NoPages)
                return;
            if (pageIndex >= body.m_iconPages.Count)
                return;
            IconPage pg = body.m_iconPages[pageIndex];
            pg.DeleteAllIcons();
            pg.DeleteAllPopups();
            pagesToolStripMenuItem.DropDownItems.RemoveAt(pageIndex);
            body.m_iconPages.RemoveAt(pageIndex);
            pg.Dispose();
            pg = null;
        }
        
        private void deleteCurrentPageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (null == body)
                return;
            if (body.NoPages)
                return;
            if (MessageBox.Show(Resources.STR_DELETE_THE_PAGE_OR_NOT, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                return;
            // The check mark is cleared while CurrentPageNumber still points at the deleted page's
            // item. After removal, the same number would select a different item.
            currentMenu.Checked = false;
            deletePage(body.CurrentPageNumber);
            // After a deletion, the first remaining page becomes current, or -1 marks that no page
            // is left.
            if (body.NoPages)
                body.CurrentPageNumber = -1;
            else
            {
                body.CurrentPageNumber = 0;
                currentMenu.Checked = true;
                currentPage.Activate();
            }
            this.Invalidate();
        }

        /// <summary>
        /// Keeps only the current page. Each pass deletes index 0, or index 1 when the kept page
        /// sits at 0. With pages A, B, C, D and C current, the passes delete A, then B, then D. C
        /// is then at index 0 and becomes current.
        /// </summary>
        private void deleteAllThePagesButTheCurrentOneToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (body.m_iconPages.Count <= 1)
                return;
            IconPage currPage = currentPage;
            while (body.m_iconPages.Count > 1)
            {
                int where = (currPage == body.m_iconPages[0]) ? 1 : 0;
                deletePage(where);
            }
            body.CurrentPageNumber = 0;
            currentMenu.Checked = true;
            currentPage.Activate();
            this.Invalidate();
        }

        private void renameCurrentPageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (null == body)
                return;
            if (body.NoPages)
                return;
            PageProperties renamePage = new PageProperties(this, true);
            renamePage.ShowDialog();
        }

        private void dModeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Only flips the stored setting. The menu shows the new state as its Checked mark the
            // next time it opens.
            Settings.Default.MODE_3D = !Settings.Default.MODE_3D;
        }

        private void dGroupsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SpliconSetsList ssl = new SpliconSetsList();
            ssl.ShowDialog();
        }

        /// <summary>
        /// The body appends the page, so the new menu item is inserted at Count-1 to keep the same
        /// index as its page. The new page then becomes current.
        /// </summary>
        public void AddIconPage(string name)
        {
            if (null == body)
                return;
            body.AddIconPage(name);
            ToolStripMenuItem mi = new ToolStripMenuItem(name, null, new EventHandler(pageMenuItem_Click));
            pagesToolStripMenuItem.DropDownItems.Insert( body.m_iconPages.Count - 1 , mi);
            ActivatePageByIndex(body.m_iconPages.Count - 1);
        }

        public void RenameCurrent(string name)
        {
            if (null == body)
                return;
            currentPage.Name = name;
            // The menu item at the current page number is renamed along with the page, keeping
            // both lists matching.
            pagesToolStripMenuItem.DropDownItems[body.CurrentPageNumber].Text = name;
        }

        public void SetWallpaper(string path)
        {
            currentPage.SetWallpaper(path);
        }

        /// <summary>
        /// Index values outside the page list are ignored. A non-null currentMenu means a page was
        /// current, so that page is deactivated and its item unchecked before the new one is
        /// checked, recorded and activated. The whole form is then repainted.
        /// </summary>
        public void ActivatePageByIndex(int index)
        {
            if (null == body)
                return;
            if (index < 0 || index >= body.m_iconPages.Count)
                return;
            if (null != currentMenu)
            {
                currentMenu.Checked = false;
                currentPage.Deactivate();
            }
            ((ToolStripMenuItem)pagesToolStripMenuItem.DropDownItems[index]).Checked = true;
            body.CurrentPageNumber = index;
            currentPage.Activate();
            this.Invalidate();
        }

        public void ActivatePageByName(string pgName) 
        {
            if (null == body)
                return;
            int i;
            // The first page with an exactly matching name wins. If no name matches, i ends at
            // Count and nothing changes.
            for (i = 0; i < body.m_iconPages.Count; i++)
                if (body.m_iconPages[i].Name == pgName)
                    break;
            if (i < body.m_iconPages.Count)
                ActivatePageByIndex(i);
        }

        /// <summary>
        /// This method and the seven below it pass the trigger ID to the current page. They do
        /// nothing when no configuration or no page is open.
        /// </summary>
        public void RunSplicon(int trigID)
        {
            if (null != currentPage)
                currentPage.RunSplicon(trigID);
        }

        public void OpenSplicon(int trigID)
        {
            if (null != currentPage)
                currentPage.OpenSplicon(trigID);
        }

        public void CloseSplicon(int trigID)
        {
            if (null != currentPage)
                currentPage.CloseSplicon(trigID);
        }

        public void KillSplicon(int trigID)
        {
            if (null != currentPage)
                currentPage.KillSplicon(trigID);
        }

        public void HideTrigger(int trigID)
        {
            if (null != currentPage)
                currentPage.HideTrigger(trigID);
        }

        public void ShowTrigger(int trigID)
        {
            if (null != currentPage)
                currentPage.ShowTrigger(trigID);            
        }

        public void SetTrigTrans(int trigID, int transVal, int timeVal)
        {
            if (null != currentPage)
                currentPage.SetTrigTrans(trigID, transVal, timeVal);
        }

        public void KillAllSplicons()
        {
            if (null != currentPage)
                currentPage.KillAllSplicons();
        }

        public void CirclePages(bool forward)
        {
            if (null == body)
                return;
            // Wraps around at both ends. With 3 pages, forward from index 2 gives 0, and backward
            // from 0 gives 2. With no pages, the result is 0 or -1, which ActivatePageByIndex
            // rejects.
            int counter = body.CurrentPageNumber;
            if (forward)
            {
                counter++;
                if (counter >= body.m_iconPages.Count)
                    counter = 0;
            }
            else
            {
                counter--;
                if (counter < 0)
                    counter = body.m_iconPages.Count - 1;
            }
            ActivatePageByIndex(counter);
        }

        public void DeleteIcon(SplIcon trg)
        {
            if (null == trg)
                return;
            // The rectangle is read before deletion, and the area is repainted only if the page
            // reports that the icon was removed.
            Rectangle rect = trg.DrawRect;
            if (currentPage.Delete(trg))
                this.Invalidate(rect);
        }

        public void SetIconTip(string tip, SplIcon trg)
        {
            // A Graphics from the 1x1 drawing area lets SetTip measure text. It is disposed right
            // after.
            Graphics g = Graphics.FromImage(m_drawingArea);
            trg.SetTip(tip, g);
            g.Dispose();
            g = null;
        }

        public void SetIconImage(Bitmap bmp, SplIcon trg)
        {
            Graphics g = Graphics.FromImage(m_drawingArea);
            trg.SetBitmap(bmp);
            // The tip is set again with its current text right after the new bitmap, so whatever
            // SetTip works out is redone for the new image.
            trg.SetTip(trg.IconTip, g);
            g.Dispose();
            g = null;
        }

        /// <summary>
        /// Copies the file beside itself, named with the path, a dot and the current time text.
        /// Spaces, slashes and colons become underscores, so a time such as h:mm:ss becomes
        /// h_mm_ss. The exact text depends on the culture. Any older copy with the same name is
        /// deleted first, because File.Copy does not overwrite.
        /// </summary>
        private void backItUp( string filePath )
        {
            if (!File.Exists(filePath))
                return;
            string bkName = DateTime.Now.ToString();
            bkName = bkName.Replace(' ', '_');
            bkName = bkName.Replace('/', '_');
            bkName = bkName.Replace(':', '_');
            bkName = filePath + "." + bkName;
            if (File.Exists(bkName))
                File.Delete(bkName);
            try
            {
                File.Copy(filePath, bkName);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        private bool OpenExisting()
        {
            if (!File.Exists(CfgPath))
                return false;
            Stream theReadStream = null;
            // Cleared first, so WorkingDirectory is set only when the open succeeds.
            WorkingDirectory = string.Empty;
            try
            {
                theReadStream = File.Open(CfgPath, FileMode.Open);
                BinaryFormatter binaryRead = new BinaryFormatter();
                // Header and body are read from one stream in the order SaveConfiguration writes
                // them, using the custom binder to resolve types.
                binaryRead.Binder = new ConfigurationBinder();
                header = (ConfigurationHeader)binaryRead.Deserialize(theReadStream);
                body = (ConfigurationBody)binaryRead.Deserialize(theReadStream);
                // After deserialization, the body is prepared before the pages. Old temp files are
                // removed, popups are put back into groups, and the ratios and dimensions are
                // restored. Each page's wallpaper is then recorded as a temp file before its
                // triggers are restored with the ratios.
                body.RemoveTempFiles();
                body.RestorePopupsInTheGroups();
                //restoring ratio
                XRatio = body.XRatio;
                YRatio = body.YRatio;
                body.SetDemensions();
                foreach (IconPage pg in body.Pages)
                {
                    if (!string.IsNullOrEmpty(pg.WallpaperPath))
                        body.AddTempFileName(pg.WallpaperPath);
                    pg.RestoreTriggersSplicons(XRatio, YRatio);
                }
                theReadStream.Close();
                theReadStream = null;
                if (!body.NoPages)
                {
                    // The menu is cleared and refilled in page order, so menu index equals page
                    // index. The page number stored in the file then picks the checked item and
                    // the active page.
                    pagesToolStripMenuItem.DropDownItems.Clear();
                    for (int i = 0; i < body.m_iconPages.Count; i++)
                    {
                        ToolStripMenuItem mi = new ToolStripMenuItem(body.m_iconPages[i].Name, null, new EventHandler(pageMenuItem_Click));
                        pagesToolStripMenuItem.DropDownItems.Insert(i, mi);
                    }
                    currentMenu.Checked = true;
                    currentPage.Activate();
                }
                // The working directory is taken from the stored path, which equals CfgPath at
                // this point.
                WorkingDirectory = Path.GetDirectoryName(Settings.Default.CONFIG_PATH);
                return true;
            }
            catch (Exception e)//if path or file is disappears
            {
                // Any failure while reading, such as a missing file, bad data or a wrong type,
                // ends here. The stream is closed and the method returns false.
                string msg = string.Format(Resources.STR_FILE_OPEN_FAILED, CfgPath, e.Message);
                if (theReadStream != null)
                    theReadStream.Close();
                MessageBox.Show(msg, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }


        private bool OpenExistingWithMessage()
        {
            Message = "Please wait...";
            // The rectangle is captured while it is sized for the wait text. Once the message is
            // cleared it would measure almost empty, so the same rectangle is reused to erase the
            // text.
            Rectangle pos = MessageRect;
            this.Invalidate(pos);
            bool resVal = OpenExisting();
            Message = "";
            this.Invalidate(pos);
            return resVal;
        }

        public void OpenConfiguration(string path)
        {
            if (!File.Exists(path))
                return;
            // The open configuration is closed first, which also saves it, before the new path is
            // stored and loaded. A missing file leaves everything unchanged.
            CloseConfiguration();
            CfgPath = path;
            OpenExisting();
        }

        private void SaveConfiguration()
        {
            if (null == body)
                return;
            if (string.IsNullOrEmpty(CfgPath))
                return;
            try
            {
                // The file is written only once all of it is serialized, so that a failure on the
                // way leaves the last saved configuration as it was.
                MemoryStream theWriteStream = new MemoryStream();
                BinaryFormatter binaryWrite = new BinaryFormatter();
                //on close, wallpaper must be restored
                string curWpPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\wallpaper.bmp";
                if (File.Exists(curWpPath))
                    File.Delete(curWpPath);
                if (File.Exists(CurrentWallpaperPath))
                    File.Copy(CurrentWallpaperPath, curWpPath);
                if (File.Exists(curWpPath))
                    Utilities.SetWallpaper(curWpPath, Utilities.WallpaperPos.Streched);
                // The header is written before the body, the order OpenExisting reads them.
                binaryWrite.Serialize(theWriteStream, header);
                binaryWrite.Serialize(theWriteStream, body);
                File.WriteAllBytes(CfgPath, theWriteStream.ToArray());
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Saves first, then disposes the header and body, and empties the page menu. Clearing
        /// CfgPath also clears the stored setting, so if settings are saved afterwards the next
        /// start opens nothing.
        /// </summary>
        public void CloseConfiguration()
        {
            if (null == body)
                return;
            SaveConfiguration();
            if (null != header)
            {
                header.Dispose();
                header = null;
            }
            if (null != body)
            {
                body.Dispose();
                body = null;
            }
            pagesToolStripMenuItem.DropDownItems.Clear();
            CfgPath = "";
        }

        /// <summary>
        /// Returns null when nothing is open or CurrentPageNumber is negative. Otherwise it returns
        /// the drop-down item at that index.
        /// </summary>
        private ToolStripMenuItem currentMenu
        {
            get
            {
                if (null == body)
                    return null;
                if (body.CurrentPageNumber < 0)
                    return null;
                return (ToolStripMenuItem)pagesToolStripMenuItem.DropDownItems[body.CurrentPageNumber];
            }
        }

        /// <summary>
        /// Returns null when nothing is open or the body has no pages. Otherwise it indexes the
        /// page list by CurrentPageNumber.
        /// </summary>
        public IconPage currentPage
        {
            get
            {
                if (null == body)
                    return null;
                if (body.NoPages)
                    return null;
                return body.m_iconPages[body.CurrentPageNumber];
            }
        }
        /// <summary>
        /// Reads currentPage without a null check, so a page must be open when this is used. The
        /// same holds for currentPageWallpaper.
        /// </summary>
        public string currentPageName
        {
            get
            {
                return currentPage.Name;
            }
        }

        public string GeneratedPageName
        {
            get
            {
                return null == body ? null : body.GeneratedPageName;
            }
        }

        public string GeneratedGroupName
        {
            get
            {
                return null == body ? null : body.GeneratedGroupName;
            }
        }

        public string currentPageWallpaper
        {
            get
            {
                return currentPage.WallpaperPath;
            }
        }

        /// <summary>
        /// The size of the current message in pixels, set by the Message setter and used by
        /// drawMessage and MessageRect.
        /// </summary>
        private int m_msgWidth;
        private int m_msgHeight;

        private string m_message = "";
        private string Message
        {
            get
            {
                return m_message; 
            }
            set
            {
                // The measured float size is cut to an int, and 1 is added to cover the dropped
                // fraction. For example, a width of 98.6 becomes 99.
                Graphics gr = Graphics.FromImage(m_drawingArea);
                SizeF sz = gr.MeasureString(value, Expose.CommentFont);
                m_msgWidth = (int)sz.Width + 1;
                m_msgHeight = (int)sz.Height + 1;
                gr.Dispose();
                gr = null;
                m_message = value;
            }
        }

        private Rectangle MessageRect
        {
            get
            {
                // A rectangle of the message size centred on the screen, converted from screen to
                // client coordinates.
                Rectangle pos = new Rectangle((Win32Types.Win32.ScreenX - m_msgWidth) / 2, (Win32Types.Win32.ScreenY - m_msgHeight) / 2, m_msgWidth, m_msgHeight);
                return RectangleToClient(pos);
            }
        }

        public Bitmap DrawingArea
        {
            get
            {
                return m_drawingArea;
            }
        }

        /// <summary>
        /// Returns null when nothing is open and an empty string when there are no pages. Otherwise
        /// it returns the wallpaper path of the page at CurrentPageNumber.
        /// </summary>
        public string CurrentWallpaperPath
        {
            get
            {
                if (null == body)
                    return null;
                if (body.m_iconPages.Count <= 0)
                    return string.Empty;
                return body.m_iconPages[body.CurrentPageNumber].WallpaperPath;
            }
        }

        public int ObjectUniqueID
        {
            get
            {
                return null == body ? -1 : body.ObjectUniqueID;
            }
        }

        public List<Group3D> Groups
        {
            get
            {
                return null == body ? null : body.Groups;
            }
        }

        public List<IconPage> Pages
        {
            get
            {
                return null == body ? null : body.Pages;
            }
        }

        public ConfigurationBody ConfBody
        {
            get
            {
                return body;
            }
        }

        public int ConfigVersion
        {
            get
            {
                // Reads the header directly, so a configuration must be open.
                return header.Version;
            }
        }

        /// <summary>
        /// Stored in the application settings rather than a field, so the path outlives the process
        /// once the settings are saved.
        /// </summary>
        private string CfgPath
        {
            get 
            { 
                return Settings.Default.CONFIG_PATH; 
            }
            set
            {
                Settings.Default.CONFIG_PATH = value; 
            }
        }
        public string WorkingDirectory
        {
            get
            {
                return m_workingDirectory;
            }
            set
            {
                m_workingDirectory = value;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
                // mono's NotifyIcon does not join the container it is given
                MyNotifyIcon.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the tray icon, its context menu with the handlers above, and the file dialogs.
        /// The form itself has no border, no control box and no taskbar button, and its background
        /// color is the transparency key. The tray menu is therefore the only way to reach these
        /// commands.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Desktop));
            this.MyNotifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.ctxtTrayIconMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.addIconToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.addAPageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteCurrentPageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.currPagePropToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pagesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.dModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dGroupsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.openConfigFile = new System.Windows.Forms.OpenFileDialog();
            this.saveConfigFileAs = new System.Windows.Forms.SaveFileDialog();
            this.deleteAllThePagesButTheCurrentOneToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxtTrayIconMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // MyNotifyIcon
            // 
            this.MyNotifyIcon.ContextMenuStrip = this.ctxtTrayIconMenu;
            this.MyNotifyIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("MyNotifyIcon.Icon")));
            this.MyNotifyIcon.Text = "Splinter";
            this.MyNotifyIcon.Visible = true;
            // 
            // ctxtTrayIconMenu
            // 
            this.ctxtTrayIconMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripMenuItem,
            this.openToolStripMenuItem,
            this.closeToolStripMenuItem,
            this.saveToolStripMenuItem,
            this.saveAsToolStripMenuItem,
            this.toolStripSeparator1,
            this.addIconToolStripMenuItem,
            this.toolStripSeparator2,
            this.addAPageToolStripMenuItem,
            this.deleteCurrentPageToolStripMenuItem,
            this.deleteAllThePagesButTheCurrentOneToolStripMenuItem,
            this.currPagePropToolStripMenuItem,
            this.pagesToolStripMenuItem,
            this.toolStripSeparator3,
            this.dModeToolStripMenuItem,
            this.dGroupsToolStripMenuItem,
            this.toolStripSeparator5,
            this.exitToolStripMenuItem});
            this.ctxtTrayIconMenu.Name = "ctxtTrayIconMenu";
            this.ctxtTrayIconMenu.Size = new System.Drawing.Size(282, 358);
            this.ctxtTrayIconMenu.Opening += new System.ComponentModel.CancelEventHandler(this.ctxtTrayIconMenu_Opening);
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            this.newToolStripMenuItem.Size = new System.Drawing.Size(281, 22);
            this.newToolStripMenuItem.Text = "New";
            this.newToolStripMenuItem.Click += new System.EventHandler(this.newToolStripMenuItem_Click);
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new System.Drawing.Size(281, 22);
            this.openToolStripMenuItem.Text = "Open";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // closeToolStripMenuItem
            // 
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.Size = new System.Drawing.Size(281, 22);
            this.closeToolStripMenuItem.Text = "Close";
            this.closeToolStripMenuItem.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(281, 22);
            this.saveToolStripMenuItem.Text = "Save";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // saveAsToolStripMenuItem
            // 
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            this.saveAsToolStripMenuItem.Size = new System.Drawing.Size(281, 22);
            this.saveAsToolStripMenuItem.Text = "Save As";
            this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.saveAsToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(278, 6);
            // 
            // addIconToolStripMenuItem
            // 
            this.addIconToolStripMenuItem.Name = "addIconToolStripMenuItem";
            this.addIconToolStripMenuItem.Size = new System.Drawing.Size(281, 22);
            this.addIconToolStripMenuItem.Text = "Add a Trigger";
            this.addIconToolStripMenuItem.Click += new System.EventHandler(this.addTriggerToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(278, 6);
            // 
            // addAPageToolStripMenuItem
            // 
            this.addAPageToolStripMenuItem.Name = "addAPageToolStripMenuItem";
            this.addAPageToolStripMenuItem.Size = new System.Drawing.Size(281, 22);
            this.addAPageToolStripMenuItem.Text = "Add a Page";
            this.addAPageToolStripMenuItem.Click += new System.EventHandler(this.addAPageToolStripMenuItem_Click);
            // 
            // deleteCurrentPageToolStripMenuItem
            // 
            this.deleteCurrentPageToolStripMenuItem.Name = "deleteCurrentPageToolStripMenuItem";
            this.deleteCurrentPageToolStripMenuItem.Size = new System.Drawing.Size(281, 22);
            this.deleteCurrentPageToolStripMenuItem.Text = "Delete the current page";
            this.deleteCurrentPageToolStripMenuItem.Click += new System.EventHandler(this.deleteCurrentPageToolStripMenuItem_Click);
            // 
            // currPagePropToolStripMenuItem
            // 
            this.currPagePropToolStripMenuItem.Name = "currPagePropToolStripMenuItem";
            this.currPagePropToolStripMenuItem.Size = new System.Drawing.Size(281, 22);
            this.currPagePropToolStripMenuItem.Text = "Current Page Properties";
            this.currPagePropToolStripMenuItem.Click += new System.EventHandler(this.renameCurrentPageToolStripMenuItem_Click);
            // 
            // pagesToolStripMenuItem
            // 
            this.pagesToolStripMenuItem.Name = "pagesToolStripMenuItem";
            this.pagesToolStripMenuItem.Size = new System.Drawing.Size(281, 22);
            this.pagesToolStripMenuItem.Text = "Pages";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(278, 6);
            // 
            // dModeToolStripMenuItem
            // 
            this.dModeToolStripMenuItem.Name = "dModeToolStripMenuItem";
            this.dModeToolStripMenuItem.Size = new System.Drawing.Size(281, 22);
            this.dModeToolStripMenuItem.Text = "Immersion";
            this.dModeToolStripMenuItem.Click += new System.EventHandler(this.dModeToolStripMenuItem_Click);
            // 
            // dGroupsToolStripMenuItem
            // 
            this.dGroupsToolStripMenuItem.Name = "dGroupsToolStripMenuItem";
            this.dGroupsToolStripMenuItem.Size = new System.Drawing.Size(281, 22);
            this.dGroupsToolStripMenuItem.Text = "Splicon Sets";
            this.dGroupsToolStripMenuItem.Click += new System.EventHandler(this.dGroupsToolStripMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(278, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(281, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(196, 6);
            // 
            // openConfigFile
            // 
            this.openConfigFile.FileName = "default";
            this.openConfigFile.Title = "Open Configuration File";
            // 
            // deleteAllThePagesButTheCurrentOneToolStripMenuItem
            // 
            this.deleteAllThePagesButTheCurrentOneToolStripMenuItem.Name = "deleteAllThePagesButTheCurrentOneToolStripMenuItem";
            this.deleteAllThePagesButTheCurrentOneToolStripMenuItem.Size = new System.Drawing.Size(281, 22);
            this.deleteAllThePagesButTheCurrentOneToolStripMenuItem.Text = "Delete all the pages but the current one";
            this.deleteAllThePagesButTheCurrentOneToolStripMenuItem.Click += new System.EventHandler(this.deleteAllThePagesButTheCurrentOneToolStripMenuItem_Click);
            // 
            // Desktop
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(100, 100);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Desktop";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TransparencyKey = this.BackColor;
            this.Load += new System.EventHandler(this.Desktop_Load);
            this.Activated += new System.EventHandler(this.Desktop_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Desktop_FormClosing);
            this.ctxtTrayIconMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }

    }
}
