/*
 * Pages, scrolls and selects in the A-share table with keys, SetPageIndex and clicks. The tests
 * check the shown codes against StockDA.GetOrderStockCodeList, the Request events logged with
 * SortField and SortOffset, and the scroll bar values.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BRITEZA.RENRILIN.Entity;
using Xunit;

namespace JMarketReport.Tests
{
    public class PagingTests
    {
        [Fact]
        public void PageDownShowsTheNextRowsAndAsksForThem()
        {
            using (Harness h = Harness.OpenShares())
            {
                int rowCount = h.Grid.Grid.RowCount;
                List<StockCode> order = new List<StockCode>(BRITEZA.RENRILIN.Client.Common.StockDA.GetOrderStockCodeList());
                VScrollBar bar = (VScrollBar)h.Report.Controls.Find("jvScrollBar", true)[0];
                Assert.True(bar.Enabled);

                h.Key(Keys.PageDown);
                // The offset is the page's first row plus one, negated: with 25 rows, page 2 logs
                // -26 and page 1 logs -1.
                Assert.Equal("Request 涨跌幅 " + -(rowCount + 1), h.Log.Last());
                Assert.Equal(order[rowCount].StockId, h.Codes()[0]);
                // The bar's value is the 1-based page number.
                Assert.Equal(2, bar.Value);

                h.Key(Keys.PageUp);
                Assert.Equal("Request 涨跌幅 -1", h.Log.Last());
                Assert.Equal(order[0].StockId, h.Codes()[0]);
            }
        }

        [Fact]
        public void TheLastPageIsShortAndPagingStopsAtTheEnds()
        {
            using (Harness h = Harness.OpenShares())
            {
                int rowCount = h.Grid.Grid.RowCount;
                int total = BRITEZA.RENRILIN.Client.Common.StockDA.GetOrderStockCodeList().Count;
                // Page numbers are clamped to 1..2. 99 lands on the last page, which holds the
                // total minus one full page, and 0 lands on page 1.
                h.Grid.SetPageIndex(99);
                Assert.Equal(2, h.Grid.GetPageIndex());
                Assert.Equal(total - rowCount, h.Codes().Count);
                // PageDown on the last page does not move further, and the last logged Request
                // still holds page 2's offset.
                h.Key(Keys.PageDown);
                Assert.Equal("Request 涨跌幅 " + -(rowCount + 1), h.Log.Last());
                h.Grid.SetPageIndex(0);
                Assert.Equal(1, h.Grid.GetPageIndex());
                Assert.Equal(rowCount, h.Codes().Count);

                // One page only: the vertical bar is disabled.
                h.Report.InitData(new Category(CategoryType.Instrument, InstrumentType.B股, 0));
                Assert.False(h.Report.Controls.Find("jvScrollBar", true)[0].Enabled);
            }
        }

        [Fact]
        public void ArrowKeysShiftTheMarketColumns()
        {
            using (Harness h = Harness.OpenShares())
            {
                HScrollBar bar = (HScrollBar)h.Report.Controls.Find("jhScrollBar", true)[0];
                h.Key(Keys.Left);
                // Left, with nothing shifted yet, hides no column.
                Assert.Equal(0, h.Grid.GetHiddenColumnsCount());
                h.Key(Keys.Right);
                // Right hides the first market column: 名称 stays in slot 1, 现价 moves into slot 2,
                // and the bar value matches the hidden count.
                Assert.Equal(1, bar.Value);
                Assert.Equal("名称", h.ColumnAt(1));
                Assert.Equal("现价", h.ColumnAt(2));
                h.Key(Keys.Left);
                Assert.Equal("涨跌幅", h.ColumnAt(2));
                Assert.Equal(0, bar.Value);
            }
        }

        [Fact]
        public void ClicksSelectRows()
        {
            using (Harness h = Harness.OpenShares())
            {
                List<string> codes = h.Codes();
                h.Click(MouseButtons.Left, 0, 3);
                Assert.Equal("Selected " + codes[3], h.Log.Last());
                h.Click(MouseButtons.Left, 0, 4, 2);
                Assert.Equal("DCSelected " + codes[4], h.Log.Last());
                // y = 6*20+10 = 130 falls in page row 5, below the 20-high header, so codes[5]
                // becomes current.
                h.Report.SetRowHighLight(10, 6 * 20 + 10);
                Assert.Equal(new StockCode(ExchangeType.SSE, codes[5]), h.Report.GetCurrentSecurityID());
                // GetSecurityIDs returns the page's codes in the order shown.
                Assert.Equal(codes, h.Report.GetSecurityIDs().Select(sc => sc.StockId));
            }
        }
    }
}
