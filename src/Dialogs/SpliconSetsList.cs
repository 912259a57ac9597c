using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SplInter.Dialogs
{
    /// <summary>
    /// Lists the splicon sets of the open configuration and lets the user create, rename and
    /// delete them, and add the splicons of the pages to the selected set or remove them.
    /// </summary>
    public class SpliconSetsList : Form
    {
        private ListBox lstSets;
        private ListBox lstMembers;
        private ListBox lstPopups;
        private TextBox txtName;
        private Button btnNew;
        private Button btnRename;
        private Button btnDelete;
        private Button btnAdd;
        private Button btnRemove;
        private Button btnClose;

        private List<Popup> m_members = new List<Popup>();
        private List<Popup> m_popups = new List<Popup>();

        public SpliconSetsList()
        {
            InitializeComponent();
            FillSets(-1);
            FillPopups();
        }

        private Desktop MyDesktop
        {
            get { return App.Instance.MyDesktop; }
        }

        private Group3D SelectedSet
        {
            get
            {
                int index = lstSets.SelectedIndex;
                return index < 0 ? null : MyDesktop.Groups[index];
            }
        }

        private static string Describe(Popup pp)
        {
            SplIcon trg = pp.ParentPage.Triggers.Find(t => t.Splicon == pp);
            return pp.ParentPage.Name + ": " + (null == trg ? "splicon " + pp.UniqueID : trg.IconTip);
        }

        private void FillSets(int selected)
        {
            lstSets.Items.Clear();
            foreach (Group3D g in MyDesktop.Groups)
                lstSets.Items.Add(g.Name);
            lstSets.SelectedIndex = Math.Min(selected, lstSets.Items.Count - 1);
            FillMembers();
        }

        private void FillMembers()
        {
            Group3D set = SelectedSet;
            m_members = null == set ? new List<Popup>() : new List<Popup>(set.Popups);
            lstMembers.Items.Clear();
            foreach (Popup pp in m_members)
                lstMembers.Items.Add(Describe(pp));
            txtName.Text = null == set ? string.Empty : set.Name;
        }

        private void FillPopups()
        {
            m_popups.Clear();
            lstPopups.Items.Clear();
            foreach (IconPage pg in MyDesktop.Pages)
            {
                foreach (Popup pp in pg.Popups)
                {
                    m_popups.Add(pp);
                    lstPopups.Items.Add(Describe(pp));
                }
            }
        }

        private void btnNew_Click(object sender, EventArgs e)
        {
            Group3D set = new Group3D(MyDesktop.GeneratedGroupName);
            set.Parent = MyDesktop.ConfBody;
            MyDesktop.Groups.Add(set);
            FillSets(MyDesktop.Groups.Count - 1);
        }

        private void btnRename_Click(object sender, EventArgs e)
        {
            Group3D set = SelectedSet;
            if (null == set || string.IsNullOrEmpty(txtName.Text))
                return;
            set.Name = txtName.Text;
            FillSets(lstSets.SelectedIndex);
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            Group3D set = SelectedSet;
            if (null == set)
                return;
            set.Dispose();
            MyDesktop.Groups.Remove(set);
            FillSets(0);
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            Group3D set = SelectedSet;
            if (null == set || lstPopups.SelectedIndex < 0)
                return;
            set.AddPopup(m_popups[lstPopups.SelectedIndex]);
            FillMembers();
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            Group3D set = SelectedSet;
            if (null == set || lstMembers.SelectedIndex < 0)
                return;
            set.RemovePopup(m_members[lstMembers.SelectedIndex]);
            FillMembers();
        }

        private void InitializeComponent()
        {
            lstSets = new ListBox();
            lstMembers = new ListBox();
            lstPopups = new ListBox();
            txtName = new TextBox();
            btnNew = new Button();
            btnRename = new Button();
            btnDelete = new Button();
            btnAdd = new Button();
            btnRemove = new Button();
            btnClose = new Button();
            SuspendLayout();

            AddLabel("Sets", 10);
            AddLabel("Splicons of the set", 200);
            AddLabel("Splicons of the pages", 390);

            lstSets.Location = new Point(10, 28);
            lstSets.Size = new Size(180, 160);
            lstSets.SelectedIndexChanged += delegate(object sender, EventArgs e) { FillMembers(); };
            lstMembers.Location = new Point(200, 28);
            lstMembers.Size = new Size(180, 160);
            lstPopups.Location = new Point(390, 28);
            lstPopups.Size = new Size(180, 160);

            txtName.Location = new Point(10, 196);
            txtName.Size = new Size(180, 20);

            SetButton(btnNew, "New", 10, 224, btnNew_Click);
            SetButton(btnRename, "Rename", 70, 224, btnRename_Click);
            SetButton(btnDelete, "Delete", 130, 224, btnDelete_Click);
            SetButton(btnRemove, "Remove", 200, 196, btnRemove_Click);
            SetButton(btnAdd, "Add", 390, 196, btnAdd_Click);
            SetButton(btnClose, "Close", 510, 260, delegate(object sender, EventArgs e) { Close(); });

            Controls.AddRange(new Control[] { lstSets, lstMembers, lstPopups, txtName, btnNew, btnRename, btnDelete, btnAdd, btnRemove, btnClose });
            CancelButton = btnClose;
            ClientSize = new Size(580, 294);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SpliconSetsList";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Splicon Sets";
            ResumeLayout(false);
        }

        private void AddLabel(string text, int left)
        {
            Label label = new Label();
            label.Text = text;
            label.AutoSize = true;
            label.Location = new Point(left, 10);
            Controls.Add(label);
        }

        private static void SetButton(Button button, string text, int left, int top, EventHandler click)
        {
            button.Text = text;
            button.Location = new Point(left, top);
            button.Size = new Size(56, 23);
            button.Click += click;
        }
    }
}
