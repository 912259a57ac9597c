using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace SplInter
{
    /// <summary>
    /// One page of the desktop: its triggers, their splicons and its wallpaper. Only the active
    /// page shows its windows. The wallpaper picture is kept in the configuration; after a load,
    /// WallpaperPath names a temporary copy of it.
    /// </summary>
    [Serializable()]
    public class IconPage : ISerializable
    {
        private string m_name;
        private int m_nUniqueID;
        private List<SplIcon> m_triggers;
        private List<Popup> m_popups;
        private string m_wallpaperPath;
        private byte[] m_wallpaper;

        public IconPage(string name, int uniqueID)
        {
            m_name = name;
            m_nUniqueID = uniqueID;
            m_triggers = new List<SplIcon>();
            m_popups = new List<Popup>();
            m_wallpaperPath = string.Empty;
        }

        public IconPage(SerializationInfo info, StreamingContext ctxt)
        {
            m_name = (string)info.GetValue("name", typeof(string));
            m_nUniqueID = (int)info.GetValue("unique_ID", typeof(int));
            m_triggers = (List<SplIcon>)info.GetValue("triggers", typeof(List<SplIcon>));
            m_popups = (List<Popup>)info.GetValue("popups", typeof(List<Popup>));
            m_wallpaper = (byte[])info.GetValue("wallpaper", typeof(byte[]));
            m_wallpaperPath = string.Empty;
            if (null != m_wallpaper)
            {
                m_wallpaperPath = Path.Combine(Path.GetTempPath(),
                    Guid.NewGuid().ToString() + (string)info.GetValue("wallpaper_ext", typeof(string)));
                File.WriteAllBytes(m_wallpaperPath, m_wallpaper);
            }
        }

        public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            info.AddValue("name", m_name);
            info.AddValue("unique_ID", m_nUniqueID);
            info.AddValue("triggers", m_triggers);
            info.AddValue("popups", m_popups);
            info.AddValue("wallpaper", m_wallpaper);
            info.AddValue("wallpaper_ext", Path.GetExtension(m_wallpaperPath));
        }

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public int UniqueID
        {
            get { return m_nUniqueID; }
        }

        public string WallpaperPath
        {
            get { return m_wallpaperPath; }
        }

        public List<SplIcon> Triggers
        {
            get { return m_triggers; }
        }

        public List<Popup> Popups
        {
            get { return m_popups; }
        }

        /// <summary>
        /// Takes the picture into the page and shows it on the desktop.
        /// </summary>
        public void SetWallpaper(string path)
        {
            m_wallpaper = File.ReadAllBytes(path);
            m_wallpaperPath = path;
            ShowWallpaper();
        }

        private void ShowWallpaper()
        {
            if (File.Exists(m_wallpaperPath))
                Utilities.SetWallpaper(m_wallpaperPath, Utilities.WallpaperPos.Streched);
        }

        public void Activate()
        {
            ShowWallpaper();
            foreach (SplIcon trg in m_triggers)
            {
                if (trg.Visible)
                    ShowTrigger(trg);
            }
            foreach (Popup pp in m_popups)
            {
                if (pp.Visible)
                {
                    pp.Show();
                    pp.AdjustWindowPositions();
                    BringToFront(pp);
                }
            }
        }

        public void Deactivate()
        {
            foreach (SplIcon trg in m_triggers)
                trg.Hide();
            foreach (Popup pp in m_popups)
                pp.Hide();
        }

        private void ShowTrigger(SplIcon trg)
        {
            trg.Show();
            App.Instance.MyDesktop.SetIconImage(trg.CurrentFrame, trg);
            BringToFront(trg);
            if (trg.Animated)
                trg.StartAnimation();
        }

        /// <summary>
        /// Paints the tips of the visible triggers.
        /// </summary>
        public void Draw(PaintEventArgs e)
        {
            foreach (SplIcon trg in m_triggers)
            {
                if (trg.Visible)
                    trg.DrawIcon(e);
            }
        }

        public SplIcon AddTrigger(int x, int y, System.Drawing.Bitmap bmp, System.Drawing.Graphics g)
        {
            SplIcon trg = new SplIcon(x, y, bmp.Width, bmp.Height, bmp, g);
            trg.ParentPage = this;
            m_triggers.Add(trg);
            ShowTrigger(trg);
            return trg;
        }

        public bool Delete(SplIcon trg)
        {
            if (!m_triggers.Remove(trg))
                return false;
            trg.Dispose();
            return true;
        }

        public void DeleteAllIcons()
        {
            foreach (SplIcon trg in m_triggers)
                trg.Dispose();
            m_triggers.Clear();
        }

        public void DeleteAllPopups()
        {
            foreach (Popup pp in m_popups)
                pp.Dispose();
            m_popups.Clear();
        }

        public void AddSplicon(Popup pp)
        {
            pp.ParentPage = this;
            m_popups.Add(pp);
        }

        public void RemoveSplicon(Popup pp)
        {
            if (null != pp && m_popups.Remove(pp))
                pp.Dispose();
        }

        /// <summary>
        /// Keeps the trigger at the front of the triggers' layer of the z-order.
        /// </summary>
        public void BringToFront(SplIcon trg)
        {
            trg.ShoveToForeground();
        }

        /// <summary>
        /// Keeps the popup at the front of the splicons' layer of the z-order.
        /// </summary>
        public void BringToFront(Popup pp)
        {
            pp.ShoveToForeground();
        }

        /// <summary>
        /// After a load: joins each trigger to its popup, sets the parent page and scales the
        /// positions by the ratio of the current screen size to the saved one.
        /// </summary>
        public void RestoreTriggersSplicons(float xRatio, float yRatio)
        {
            foreach (Popup pp in m_popups)
            {
                pp.ParentPage = this;
                pp.SetRatio(xRatio, yRatio);
            }
            foreach (SplIcon trg in m_triggers)
            {
                trg.ParentPage = this;
                trg.SetRatio(xRatio, yRatio);
                if (trg.SpliconPresent)
                    trg.Splicon = m_popups.Find(pp => pp.UniqueID == trg.SpliconIndex);
            }
        }

        private SplIcon FindTrigger(int trigID)
        {
            return m_triggers.Find(trg => trg.UniqueID == trigID);
        }

        public void RunSplicon(int trigID)
        {
            SplIcon trg = FindTrigger(trigID);
            if (null != trg)
                trg.RunByScript();
        }

        public void OpenSplicon(int trigID)
        {
            SplIcon trg = FindTrigger(trigID);
            if (null != trg)
                trg.OpenSplicon();
        }

        public void CloseSplicon(int trigID)
        {
            SplIcon trg = FindTrigger(trigID);
            if (null != trg)
                trg.CloseSplicon();
        }

        public void KillSplicon(int trigID)
        {
            SplIcon trg = FindTrigger(trigID);
            if (null != trg)
                trg.KillSplicon();
        }

        public void KillAllSplicons()
        {
            foreach (SplIcon trg in m_triggers)
                trg.KillSplicon();
        }

        public void HideTrigger(int trigID)
        {
            SplIcon trg = FindTrigger(trigID);
            if (null == trg)
                return;
            trg.Visible = false;
            trg.Hide();
            App.Instance.MyDesktop.Invalidate(trg.DrawRect);
        }

        public void ShowTrigger(int trigID)
        {
            SplIcon trg = FindTrigger(trigID);
            if (null == trg)
                return;
            trg.Visible = true;
            ShowTrigger(trg);
        }

        public void SetTrigTrans(int trigID, int transVal, int timeVal)
        {
            SplIcon trg = FindTrigger(trigID);
            if (null != trg)
                trg.SetTransparency(transVal, timeVal);
        }

        public void Dispose()
        {
            m_wallpaper = null;
        }
    }
}
