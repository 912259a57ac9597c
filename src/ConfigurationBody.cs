using System;
using System.Collections.Generic;
using System.IO;

namespace SplInter
{
    /// <summary>
    /// The second object of a configuration file: the pages with their triggers and splicons, the
    /// splicon sets, the screen size the file was saved at and the temporary files to delete.
    /// </summary>
    [Serializable()]
    public class ConfigurationBody
    {
        public List<IconPage> m_iconPages;
        private int m_currentPageNumber;
        private int m_lastUniqueID;
        private List<Group3D> m_groups;
        private int m_screenWidth;
        private int m_screenHeight;
        private List<string> m_tempFiles;

        public ConfigurationBody()
        {
            m_iconPages = new List<IconPage>();
            m_currentPageNumber = -1;
            m_lastUniqueID = 0;
            m_groups = new List<Group3D>();
            m_tempFiles = new List<string>();
            SetDemensions();
        }

        public List<IconPage> Pages
        {
            get { return m_iconPages; }
        }

        public int CurrentPageNumber
        {
            get { return m_currentPageNumber; }
            set { m_currentPageNumber = value; }
        }

        public bool NoPages
        {
            get { return m_iconPages.Count == 0; }
        }

        public List<Group3D> Groups
        {
            get { return m_groups; }
        }

        /// <summary>
        /// A new positive identifier on every read, unique within the configuration.
        /// </summary>
        public int ObjectUniqueID
        {
            get { return ++m_lastUniqueID; }
        }

        public void AddIconPage(string name)
        {
            m_iconPages.Add(new IconPage(name, ObjectUniqueID));
        }

        public string GeneratedPageName
        {
            get { return GenerateName("Page", m_iconPages.ConvertAll(p => p.Name)); }
        }

        public string GeneratedGroupName
        {
            get { return GenerateName("Set", m_groups.ConvertAll(g => g.Name)); }
        }

        private static string GenerateName(string prefix, List<string> used)
        {
            int n = 1;
            while (used.Contains(prefix + " " + n))
                n++;
            return prefix + " " + n;
        }

        public Popup GetPopupByID(int pageID, int popupID)
        {
            foreach (IconPage pg in m_iconPages)
                if (pg.UniqueID == pageID)
                    return pg.Popups.Find(p => p.UniqueID == popupID);
            return null;
        }

        /// <summary>
        /// Joins each set to the popups it names, once the pages have been read.
        /// </summary>
        public void RestorePopupsInTheGroups()
        {
            foreach (Group3D g in m_groups)
            {
                g.Parent = this;
                g.RestorePopups();
            }
        }

        /// <summary>
        /// How much wider the current screen is than the one the configuration was saved at.
        /// </summary>
        public float XRatio
        {
            get { return (float)Win32Types.Win32.ScreenX / m_screenWidth; }
        }

        public float YRatio
        {
            get { return (float)Win32Types.Win32.ScreenY / m_screenHeight; }
        }

        /// <summary>
        /// Records the current screen size as the one the positions belong to.
        /// </summary>
        public void SetDemensions()
        {
            m_screenWidth = Win32Types.Win32.ScreenX;
            m_screenHeight = Win32Types.Win32.ScreenY;
        }

        /// <summary>
        /// Records a temporary file that the program made, to be deleted by RemoveTempFiles after
        /// the configuration has been saved and read again.
        /// </summary>
        public void AddTempFileName(string path)
        {
            m_tempFiles.Add(path);
        }

        public void RemoveTempFiles()
        {
            foreach (string path in m_tempFiles)
            {
                try
                {
                    File.Delete(path);
                }
                catch (IOException)
                {
                }
            }
            m_tempFiles.Clear();
        }

        public void Dispose()
        {
            foreach (IconPage pg in m_iconPages)
            {
                pg.DeleteAllIcons();
                pg.DeleteAllPopups();
                pg.Dispose();
            }
            m_iconPages.Clear();
            m_groups.Clear();
        }
    }
}
