/*
 * Checks sets of splicons, which live as Group3D objects in Desktop.Groups. Before each test the
 * constructor builds a fresh sets.spl with two pages. Page P1 holds triggers m_one and m_oneMore,
 * page P2 holds m_two, each trigger gets a popup, and P1 is left active. One test drives the sets
 * dialog through its private click handlers. The other builds a set by hand and opens a member
 * across a page switch, first with MODE_3D on and then off.
 */
using System;
using System.Windows.Forms;
using SplInter.Dialogs;
using SplInter.Properties;
using Xunit;

namespace SplInter.Tests
{
    [Collection("Program")]
    public class SetTests
    {
        private readonly ProgramFixture m_program;
        private SplIcon m_one;
        private SplIcon m_oneMore;
        private SplIcon m_two;

        public SetTests(ProgramFixture program)
        {
            m_program = program;
            m_program.NewConfiguration("sets.spl");
            m_program.Ui(() =>
            {
                m_program.Desktop.AddIconPage("P1");
                m_one = m_program.AddTrigger();
                ConfigurationTests.GivePopup(m_one);
                m_oneMore = m_program.AddTrigger();
                ConfigurationTests.GivePopup(m_oneMore);
                m_program.Desktop.AddIconPage("P2");
                m_two = m_program.AddTrigger();
                ConfigurationTests.GivePopup(m_two);
                m_program.Desktop.ActivatePageByName("P1");
            });
        }

        /// <summary>
        /// Invokes the named private handler with a null sender and EventArgs.Empty in place of a
        /// real button click.
        /// </summary>
        private void Click(Form dialog, string handler)
        {
            ProgramFixture.Call(dialog, handler, null, EventArgs.Empty);
        }

        [Fact]
        public void TheSetsDialogCreatesFillsRenamesAndDeletesASet()
        {
            SpliconSetsList dlg = m_program.Ui(() => new SpliconSetsList());
            m_program.Ui(() =>
            {
                dlg.Show();
                Click(dlg, "btnNew_Click");
                ListBox popups = ProgramFixture.Field<ListBox>(dlg, "lstPopups");
                // Both pages' popups are listed. Index 0 is m_one and index 2 is m_two, as the
                // set's Popups assertion below confirms, which leaves index 1 for m_oneMore.
                Assert.Equal(3, popups.Items.Count);
                popups.SelectedIndex = 0;
                Click(dlg, "btnAdd_Click");
                popups.SelectedIndex = 2;
                Click(dlg, "btnAdd_Click");
                popups.SelectedIndex = 1;
            });
            // Adding m_oneMore after m_one, both from page P1, is refused. The click is posted
            // rather than run through Ui, and the message box it raises must contain
            // STR_SINGLE_POPUP_ERROR.
            m_program.Post(() => Click(dlg, "btnAdd_Click"));
            Assert.Contains(Resources.STR_SINGLE_POPUP_ERROR, m_program.CloseMessageBox());

            m_program.Ui(() =>
            {
                Group3D set = m_program.Desktop.Groups[0];
                Assert.Equal("Set 1", set.Name);
                Assert.Equal(new[] { m_one.Splicon, m_two.Splicon }, set.Popups);
                Assert.Equal(2, ProgramFixture.Field<ListBox>(dlg, "lstMembers").Items.Count);

                ProgramFixture.Field<TextBox>(dlg, "txtName").Text = "Mine";
                Click(dlg, "btnRename_Click");
                Assert.Equal("Mine", set.Name);
                Assert.Equal("Mine", ProgramFixture.Field<ListBox>(dlg, "lstSets").Items[0]);

                // Deleting the set empties Groups and clears OwnerGroup on its former members, as
                // checked here for m_one.
                Click(dlg, "btnDelete_Click");
                Assert.Empty(m_program.Desktop.Groups);
                Assert.Null(m_one.Splicon.OwnerGroup);
                dlg.Close();
            });
        }

        [Fact]
        public void WithImmersionOnTheSetsSpliconIsOpenOnTheOtherPageAndWithoutItNot()
        {
            m_program.Ui(() =>
            {
                Group3D set = new Group3D("S");
                set.Parent = m_program.Desktop.ConfBody;
                m_program.Desktop.Groups.Add(set);
                set.AddPopup(m_one.Splicon);
                set.AddPopup(m_two.Splicon);
                Settings.Default.MODE_3D = true;
                // With MODE_3D on, opening m_one's splicon on P1 and then switching to P2 must
                // show the splicon of m_two, the set's other member, and hide m_one's window.
                m_one.RunByMouse();
                m_program.Desktop.ActivatePageByName("P2");
            });
            Assert.True(m_program.WaitFor(() => m_two.Splicon.Visible && ProgramFixture.WindowOf(m_two.Splicon).Visible));
            Assert.False(m_program.Ui(() => ProgramFixture.WindowOf(m_one.Splicon).Visible));

            m_program.Ui(() =>
            {
                // The second RunByMouse closes m_two's splicon again. With MODE_3D off, m_one
                // opened on P1 must stay Visible after the switch, while m_two's splicon and
                // window stay hidden.
                m_two.RunByMouse();
                Settings.Default.MODE_3D = false;
                m_program.Desktop.ActivatePageByName("P1");
                m_one.RunByMouse();
                m_program.Desktop.ActivatePageByName("P2");
            });
            Assert.True(m_program.WaitFor(() => m_one.Splicon.Visible));
            Assert.False(m_program.Ui(() => m_two.Splicon.Visible || ProgramFixture.WindowOf(m_two.Splicon).Visible));
        }
    }
}
