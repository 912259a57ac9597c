/*
 * Named group of popups, one per page at most, that can be shown or hidden together in 3D mode.
 * Live membership lives in m_popups, but serialization stores only parallel lists of popup and
 * page IDs. After deserialization the list stays empty until the owner sets Parent and calls
 * RestorePopups, which looks each pair up again. AddPopup, RemovePopup and Dispose keep each
 * popup's OwnerGroup in step with the list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using SplInter;

namespace SplInter
{
    [Serializable()]
    public class Group3D : System.Runtime.Serialization.ISerializable
    {
        public Group3D(string name)
        {
            // Takes a fresh ID from the desktop, so the desktop must exist before a group is
            // created this way.
            m_nUniqueID = App.Instance.MyDesktop.ObjectUniqueID;
            m_name = name;
            m_bRunning = false;

            m_popups = new List<Popup>();
            m_popupIDs = new List<int>();
            m_pageIDs = new List<int>();
            this.Parent = null;
        }

        public Group3D(SerializationInfo info, StreamingContext ctxt)
        {
            // Deserialized groups keep their stored ID instead of drawing a new one from the
            // desktop.
            m_nUniqueID = (int)info.GetValue("unique_ID", typeof(int));
            m_name = (string)info.GetValue("name", typeof(string));
            m_bRunning = (bool)info.GetValue("running", typeof(bool));

            // Left empty because popups belong to pages; RestorePopups fills it from the two ID
            // lists.
            m_popups = new List<Popup>();
            m_popupIDs = (List<int>)info.GetValue("popupIDs", typeof(List<int>));
            m_pageIDs = (List<int>)info.GetValue("pageIDs", typeof(List<int>));
            this.Parent = null;

            m_bExpansion = (bool)info.GetValue("expansion", typeof(bool));
        }

        public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            info.AddValue("unique_ID", m_nUniqueID);
            info.AddValue("name", m_name);
            info.AddValue("running", m_bRunning);

            // The ID lists are rebuilt from the live popups on every save, so index i of both
            // lists describes the same popup and its page.
            m_popupIDs.Clear();
            m_pageIDs.Clear();
            foreach (Popup a in m_popups)
            {
                m_popupIDs.Add(a.UniqueID);
                m_pageIDs.Add(a.ParentPage.UniqueID);
            }

            info.AddValue("popupIDs", m_popupIDs);
            info.AddValue("pageIDs", m_pageIDs);

            info.AddValue("expansion", m_bExpansion);
        }

        /// <summary>
        /// Detaches every popup from this group and empties all three lists; the popups themselves
        /// are left alive.
        /// </summary>
        public void Dispose()
        {
            foreach (Popup pp in m_popups)
                pp.OwnerGroup = null;

            m_popups.Clear();
            m_popupIDs.Clear();
            m_pageIDs.Clear();
        }

        /// <summary>
        /// Returns the first member whose page has the given ID, or null; AddPopup keeps at most
        /// one such member.
        /// </summary>
        public Popup GetByPageID(int pageID)
        {
            foreach (Popup pp in m_popups)
                if (pp.ParentPage.UniqueID == pageID)
                    return pp;

            return null;
        }

        public void AddPopup(Popup spl)
        {
            int nPageID = spl.ParentPage.UniqueID;
            // An ID of zero or less counts as unassigned and throws. The two rule breaks below
            // only show a message and return.
            if (spl.UniqueID <= 0)
                throw new System.ApplicationException("Bad popup ID when adding a popup");

            if (nPageID <= 0)
                throw new System.ApplicationException("Bad page ID when adding a popup");

            // A group may hold only one popup per page.
            if (GetByPageID(nPageID) != null)
            {
                System.Windows.Forms.MessageBox.Show
                    (
                    Properties.Resources.STR_SINGLE_POPUP_ERROR,
                    Properties.Resources.STR_APP_NAME,
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Hand
                    );
                return;
            }

            // A popup already owned by any group is refused.
            if (spl.OwnerGroup != null)
            {
                System.Windows.Forms.MessageBox.Show
                    (
                    Properties.Resources.STR_POPUP_IN_GROUP_ERROR,
                    Properties.Resources.STR_APP_NAME,
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Hand
                    );
                return;
            }

            spl.OwnerGroup = this;
            m_popups.Add(spl);
        }

        public void RemovePopup(Popup spl)
        {
            spl.OwnerGroup = null;
            m_popups.Remove(spl);
        }

        //Should be called after all pages and their popups are fully restored
        public void RestorePopups()
        {
            // Parent must be set first, because each lookup goes through the configuration body
            // that owns the pages.
            if (this.Parent == null)
                throw new System.ApplicationException("Invaluid parent of a group");

            // If the counts differ, the saved pairs can't be matched by index, so restoring stops
            // with an exception.
            if (m_pageIDs.Count != m_popupIDs.Count)
                throw new System.ApplicationException("Invalid number of IDs in a group");

            for (int i = 0; i < m_popupIDs.Count; ++i)
            {
                // Pair i is page m_pageIDs[i] with popup m_popupIDs[i]. For example, popup IDs [7,
                // 9] and page IDs [3, 4] resolve popup 7 on page 3 and popup 9 on page 4.
                Popup ppFound = this.Parent.GetPopupByID(m_pageIDs[i], m_popupIDs[i]);
                if (ppFound == null)
                    throw new System.ApplicationException("Cannot find the expected popup on a page");

                // Restored popups skip the page and ownership checks that AddPopup applies.
                ppFound.OwnerGroup = this;
                m_popups.Add(ppFound);
            }
        }

        public void MakeGroupVisible(bool visible)
        {
            // Outside 3D mode the call changes nothing.
            if (Properties.Settings.Default.MODE_3D == false)
                return;

            foreach (Popup p in m_popups)
                p.Visible = visible;
        }

        #region Accessors and mutators methods

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public bool IsRunning
        {
            get { return m_bRunning; }
            set { m_bRunning = value; }
        }

        public int UniqueID
        {
            get { return m_nUniqueID; }
        }

        public ConfigurationBody Parent
        {
            get { return m_parent; }
            set { m_parent = value; }
        }

        /// <summary>
        /// Returns the live list, so callers that change it directly bypass the OwnerGroup
        /// bookkeeping.
        /// </summary>
        public List<Popup> Popups
        {
            get { return m_popups; }
        }

        #endregion Accessors and mutators methods

        #region Private data

        private int m_nUniqueID = -1;
        private string m_name = string.Empty;
        private bool m_bRunning;

        private List<Popup> m_popups;
        private List<int> m_popupIDs;
        private List<int> m_pageIDs;
        private ConfigurationBody m_parent;

        private bool m_bExpansion;

        #endregion Private data
    }
}
