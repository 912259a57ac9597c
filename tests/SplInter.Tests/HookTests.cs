/*
 * Sends real X input with xdotool to the running program, where it reaches the HookManager message
 * filter, and checks switching among three pages X, Y and Z in that order. The constructor starts
 * each test from a new configuration with page X current.
 */
using Xunit;
using SplInter.Properties;

namespace SplInter.Tests
{
    [Collection("Program")]
    public class HookTests
    {
        private readonly ProgramFixture m_program;

        public HookTests(ProgramFixture program)
        {
            m_program = program;
            m_program.NewConfiguration("keys.spl");
            m_program.Ui(() =>
            {
                m_program.Desktop.AddIconPage("X");
                m_program.Desktop.AddIconPage("Y");
                m_program.Desktop.AddIconPage("Z");
                m_program.Desktop.ActivatePageByName("X");
            });
            ProgramFixture.Xdotool("mousemove 640 600");
        }

        private void Keys(string key, string page)
        {
            // A left Control together with a right Shift, so both sides of the hook's left/right
            // key mapping take part.
            ProgramFixture.Xdotool("keydown Control_L keydown Shift_R key " + key + " keyup Shift_R keyup Control_L");
            if (page != null)
                Assert.True(m_program.WaitFor(() => m_program.Desktop.currentPageName == page), "not on " + page);
        }

        [Fact]
        public void CtrlShiftArrowsAndAltWheelCycleThePagesAndCtrlShiftATogglesTheTips()
        {
            Keys("Right", "Y");
            Keys("Left", "X");
            // Left from the first page, X, wraps round to the last page, Z.
            Keys("Left", "Z");

            // In X, button 5 is the wheel turned down and button 4 turned up; with Alt held, 5
            // moves from Z to X by wrapping, and 4 moves back to Z.
            ProgramFixture.Xdotool("keydown Alt_L click 5 keyup Alt_L");
            Assert.True(m_program.WaitFor(() => m_program.Desktop.currentPageName == "X"));
            ProgramFixture.Xdotool("keydown Alt_L click 4 keyup Alt_L");
            Assert.True(m_program.WaitFor(() => m_program.Desktop.currentPageName == "Z"));
            // Without Alt, the wheel leaves the page as it was.
            ProgramFixture.Xdotool("click 4");
            Assert.Equal("Z", m_program.Ui(() => m_program.Desktop.currentPageName));

            // Toggling twice brings the shared setting back to where it started.
            bool tips = Settings.Default.SHOW_TOOL_TIPS;
            Keys("a", null);
            Assert.True(m_program.WaitFor(() => Settings.Default.SHOW_TOOL_TIPS != tips));
            Keys("a", null);
            Assert.True(m_program.WaitFor(() => Settings.Default.SHOW_TOOL_TIPS == tips));
        }
    }
}
