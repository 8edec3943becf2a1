/*
 * Drives the column layout of the share table. Tab and the TopControl switch between market and
 * finance columns, and the header's context menu deletes, adds and restores columns. ColumnManager
 * saves the layout, so each test that changes it restores the default Stock layout in finally, and
 * one test reopens the harness to see the saved change.
 */
using System.Linq;
using System.Windows.Forms;
using BRITEZA.RENRILIN.Client.Common;
using BRITEZA.RENRILIN.Entity;
using Xunit;

namespace JMarketReport.Tests
{
    public class ColumnTests
    {
        /// <summary>
        /// Right-clicks the header cell of a slot, then walks the menu by item text, descending
        /// into each item's drop-down. Single fails if a text is missing or repeated, and only the
        /// last item is clicked.
        /// </summary>
        private static void Pick(Harness h, int slot, params string[] path)
        {
            h.Click(MouseButtons.Right, slot, -1);
            ContextMenuStrip menu = Harness.OpenMenu();
            ToolStripItemCollection items = menu.Items;
            ToolStripItem item = null;
            foreach (string text in path)
            {
                item = items.Cast<ToolStripItem>().Single(i => text == i.Text);
                items = (item as ToolStripMenuItem).DropDownItems;
            }
            item.PerformClick();
            menu.Close();
        }

        [Fact]
        public void TabAndTheTopControlSwitchTheColumnGroup()
        {
            using (Harness h = Harness.OpenShares())
            {
                h.Key(Keys.Tab);
                // The first Tab shows the finance columns after 代码 and 名称, which stay in place;
                // the second Tab brings back the market columns.
                Assert.Equal(new[] { "代码", "名称", "总股本", "流通股本" }, Enumerable.Range(0, 4).Select(h.ColumnAt));
                h.Key(Keys.Tab);
                Assert.Equal("涨跌幅", h.ColumnAt(2));
                TopControl top = h.Report.Controls.Find("topControl", true).OfType<TopControl>().Single();
                // An x at three quarters of the width gives cell (Width*3/4)*2/Width = 1, the 财务
                // cell, so the finance columns return.
                Harness.Raise(top, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, top.Width * 3 / 4, 5, 0));
                Assert.Equal("总股本", h.ColumnAt(2));
            }
        }

        [Fact]
        public void TheColumnMenuAddsDeletesAndRestoresColumns()
        {
            using (Harness h = Harness.OpenShares())
            {
                try
                {
                    Assert.Equal("总量", h.ColumnAt(5));
                    Pick(h, 5, "删除列");
                    // Deleting 总量 moves 总金额 into slot 5; the added column lands at the clicked
                    // slot 3, ahead of 现价.
                    Assert.Equal("总金额", h.ColumnAt(5));
                    Pick(h, 3, "添加列", "财务", "每股收益");
                    Assert.Equal(new[] { "每股收益", "现价" }, new[] { h.ColumnAt(3), h.ColumnAt(4) });
                    h.Click(MouseButtons.Right, 1, -1);
                    // On the 名称 slot the menu offers only 恢复默认.
                    Assert.Equal(new[] { "恢复默认" }, Harness.OpenMenu().Items.Cast<ToolStripItem>().Select(i => i.Text));
                    Harness.OpenMenu().Close();
                    Pick(h, 0, "恢复默认");
                    Assert.Equal(new[] { "现价", "总量" }, new[] { h.ColumnAt(3), h.ColumnAt(5) });
                }
                finally
                {
                    ColumnManager.UseDefaultGridColumns(Price.Stock);
                }
            }
        }

        [Fact]
        public void TheLayoutIsSavedAcrossARestart()
        {
            try
            {
                using (Harness h = Harness.OpenShares())
                {
                    Pick(h, 5, "删除列");
                }
                using (Harness h = Harness.OpenShares())
                {
                    Assert.Equal("总金额", h.ColumnAt(5));
                    // The deleted column stays in the saved layout with group None rather than
                    // disappearing.
                    Assert.Equal(PriceGroup.None, ColumnManager.Load(Price.Stock).Single(c => "总量" == c.Name).PG);
                }
            }
            finally
            {
                ColumnManager.UseDefaultGridColumns(Price.Stock);
            }
        }

        [Fact]
        public void RightClickInTheRowsGoesToTheHost()
        {
            using (Harness h = Harness.OpenShares())
            {
                // A right-click on a row, not on the header, raises OnRightButtonClick for the
                // host.
                h.Click(MouseButtons.Right, 1, 2);
                Assert.Equal("OnRightButtonClick", h.Log.Last());
            }
        }
    }
}
