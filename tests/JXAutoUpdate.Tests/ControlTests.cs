/*
 * Covers MapHelper's name lookup and AccountDataGridView's wheel scrolling. The protected
 * OnMouseWheel is invoked through reflection on a grid inside a shown 200x200 form, so that rows
 * have real heights and DisplayedRowCount means something.
 */
using System.Reflection;

namespace JXAutoUpdate.Tests
{
    public class ControlTests
    {
        [Fact]
        public void MapHelper_NamesKnownMaps_AndBracketsUnknownIds()
        {
            Assert.Equal("Minh Nguyệt Trấn", MapHelper.GetMapName(520));
            // An id with no known name comes back as the id in brackets.
            Assert.Equal("[999]", MapHelper.GetMapName(999));
        }

        [Fact]
        public void AccountGrid_WheelScrollsByRows_AtMostThree_KeepingTheLastPageFull()
        {
            var grid = new AccountDataGridView { Dock = DockStyle.Fill, RowHeadersVisible = false, AllowUserToAddRows = false };
            grid.Columns.Add("name", "name");
            for (int i = 0; i < 20; i++) grid.Rows.Add("row " + i);
            using var form = new Form { ClientSize = new Size(200, 200) };
            form.Controls.Add(grid);
            form.Show();
            // Lets the shown form finish its layout before rows are scrolled.
            Application.DoEvents();
            var onMouseWheel = typeof(AccountDataGridView).GetMethod("OnMouseWheel", BindingFlags.Instance | BindingFlags.NonPublic)!;
            void Wheel(int delta) => onMouseWheel.Invoke(grid, new object[] { new HandledMouseEventArgs(MouseButtons.None, 0, 0, 0, delta) });
            grid.FirstDisplayedScrollingRowIndex = 10;

            // One notch down (-120) moves down one row, from 10 to 11.
            Wheel(-120);
            Assert.Equal(11, grid.FirstDisplayedScrollingRowIndex);
            // Two 40s add up to 80, short of a notch, so the grid stays on 11. The third brings
            // the total to 120 and moves up one row, to 10.
            Wheel(40);
            Wheel(40);
            Assert.Equal(11, grid.FirstDisplayedScrollingRowIndex);
            Wheel(40);
            Assert.Equal(10, grid.FirstDisplayedScrollingRowIndex);
            // 600 is five notches, but the move is capped at three rows: 10 to 7.
            Wheel(600);
            Assert.Equal(7, grid.FirstDisplayedScrollingRowIndex);
            // Ten -360 steps would run past the end; the grid stops where the last page is still
            // full.
            for (int i = 0; i < 10; i++) Wheel(-360);
            Assert.Equal(20 - grid.DisplayedRowCount(false), grid.FirstDisplayedScrollingRowIndex);
        }
    }
}
