/*
 * Exercises the quote report's plate-backed tables through a Harness: stock groups, user plates,
 * pick lists and the bottom tabs each load a titled table whose codes are checked in order. Mouse
 * drags on the favourites grid reorder the plate held by the shared factory singleton and the XML
 * file behind it. Tests that change that plate snapshot it first and put it back in a finally
 * block, so later tests see the same favourites.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BRITEZA.RENRILIN.Client.Common;
using BRITEZA.RENRILIN.Entity;
using Xunit;

namespace JMarketReport.Tests
{
    public class PlateTests
    {
        /// <summary>
        /// Static and shared by every test in the class, so any plate change made here outlives the
        /// test unless it is restored.
        /// </summary>
        private static readonly UserDefineFactory plates = UserDefineFactory.GetInstance();

        private static Harness OpenFavourites()
        {
            return new Harness(new Category(CategoryType.Define, 0, 0));
        }

        /// <summary>
        /// Presses on one row and releases on another, which the grid treats as a move; y lands
        /// mid-band in 20-pixel rows one band down, so row 0 is y 30 and row 2 is y 70.
        /// </summary>
        private static void Drag(Harness h, int from, int to)
        {
            Harness.Raise(h.Grid, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 45, (from + 1) * 20 + 10, 0));
            Harness.Raise(h.Grid, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 45, (to + 1) * 20 + 10, 0));
        }

        /// <summary>
        /// Deletes the plate and then inserts the list so the stored order is exactly the given
        /// one; the try/finally callers rely on this to undo drags.
        /// </summary>
        private static void Restore(List<StockCode> favourites)
        {
            plates.DeleteFromPlate(string.Empty);
            plates.InsertToPlate(string.Empty, favourites);
        }

        [Fact]
        public void AStockGroupShowsItsMappedStocks()
        {
            using (Harness h = new Harness(new Category(CategoryType.StockGroup, 1, 0)))
            {
                Assert.Equal("银行报价表", h.Title);
                Assert.Equal(new[] { "600000", "600015", "600016", "600036", "601398", "000001", "002142" }, h.Codes());
            }
        }

        [Fact]
        public void UserPlatesShowTheirCodesAndFavouritesAreStarred()
        {
            using (Harness h = OpenFavourites())
            {
                Assert.Equal("自选股报价表", h.Title);
                Assert.Equal(plates.GetStockListById(0).Select(sc => sc.StockId), h.Codes());
                Assert.Equal("涨幅%", h.Grid.Columns.Single(c => "涨跌幅" == c.Name).Label);
                h.Report.InitData(new Category(CategoryType.Define, 1, 0));
                Assert.Equal("观察报价表", h.Title);
                Assert.Equal(new[] { "601318", "000651", "510050" }, h.Codes());
                // After switching to an instrument table, FLAG must be 1 for a code on the
                // favourites plate and 0 for one that is not.
                h.Report.InitData(new Category(CategoryType.Instrument, InstrumentType.A股, 1));
                List<string> codes = h.Codes();
                Assert.Equal(1, h.Values("FLAG")[codes.IndexOf("600036")]);
                Assert.Equal(0, h.Values("FLAG")[codes.IndexOf("600000")]);
            }
        }

        [Fact]
        public void AMovedFavouriteStaysMoved()
        {
            List<StockCode> saved = plates.GetStockListById(0);
            try
            {
                using (Harness h = OpenFavourites())
                {
                    Drag(h, 0, 2);
                    // Expected order after moving row 0 to row 2: [A,B,C,D] becomes [B,C,A,D].
                    List<string> expected = saved.Select(sc => sc.StockId).ToList();
                    expected.RemoveAt(0);
                    expected.Insert(2, saved[0].StockId);
                    Assert.Equal(expected, h.Codes());
                    string file = File.ReadAllText(Path.Combine(StockDA.DataPath, "UserDefine.xml"));
                    // The ids' first offsets in the saved file must already be ascending, proving
                    // the file was rewritten in the new order and not only the grid.
                    Assert.Equal(expected.Select(id => file.IndexOf(id)).OrderBy(i => i), expected.Select(id => file.IndexOf(id)));
                }
            }
            finally
            {
                Restore(saved);
            }
        }

        [Fact]
        public void MovesOnLaterPagesTakeThatPagesRows()
        {
            List<StockCode> saved = plates.GetStockListById(0);
            try
            {
                // Fills favourites with every SSE stock so there are enough rows for several
                // pages.
                List<StockCode> many = StockDA.GetStockList(s => ExchangeType.SSE == s.StockCode.Exchange).Select(s => s.StockCode).ToList();
                Restore(many);
                using (Harness h = OpenFavourites())
                {
                    // A shorter form gives fewer rows per page; InitData is called again so the
                    // grid recomputes its page size.
                    h.Form.Height = 200;
                    h.Report.InitData(new Category(CategoryType.Define, 0, 0));
                    h.Grid.SetPageIndex(3);
                    // At page index 3 the top visible row is list entry 2 * RowCount, so with 5
                    // rows per page the drag swaps entries 10 and 11.
                    int first = 2 * h.Grid.Grid.RowCount;
                    Drag(h, 0, 1);
                    List<StockCode> moved = plates.GetStockListById(0);
                    Assert.Equal(new[] { many[first + 1], many[first] }, moved.GetRange(first, 2));
                    // Rows on earlier pages must be left where they were.
                    Assert.Equal(many.GetRange(0, first), moved.GetRange(0, first));
                }
            }
            finally
            {
                Restore(saved);
            }
        }

        [Fact]
        public void APickListShowsExactlyItsCodes()
        {
            List<StockCode> picked = new List<StockCode> { new StockCode(ExchangeType.SZSE, "000651"), new StockCode(ExchangeType.SSE, "600000") };
            using (Harness h = new Harness(new Category(CategoryType.Pick, picked, 0)))
            {
                Assert.Equal("策略博弈选股报价表", h.Title);
                Assert.Equal(new[] { "000651", "600000" }, h.Codes());
            }
        }

        [Fact]
        public void BottomTabsAndTheirMenusOpenTheirTables()
        {
            string[] titles = { "分类", "沪深A股", "中小企业板块", "创业板", "沪深B股", "沪深基金", "自选股", "板块", "自定义" };
            using (Harness h = Harness.OpenShares())
            {
                Control tabs = h.Report.Controls.Find("bottomControl", true)[0];
                // Clicks tab i by summing the measured widths of the titles before it, each plus
                // 4, then adding 2, so click(0) hits x 2.
                System.Action<int> click = i => Harness.Raise(tabs, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1,
                    titles.Take(i).Sum(t => TextRenderer.MeasureText(t, tabs.Font).Width + 4) + 2, 5, 0));
                click(2);
                Assert.Equal("中小企业板块报价表", h.Title);
                Assert.Equal(new[] { "002024", "002142", "002304", "002415" }, h.Codes());
                click(7);
                // The 板块 tab opens a menu rather than a table; the chosen item then sets the
                // title.
                Harness.OpenMenu().Items.Cast<ToolStripItem>().Single(i => "证券保险" == i.Text).PerformClick();
                Assert.Equal("证券保险报价表", h.Title);
                click(0);
                Harness.OpenMenu().Items.Cast<ToolStripItem>().Single(i => "深证权证" == i.Text).PerformClick();
                Assert.Equal("深证权证报价表", h.Title);
                Assert.Equal(new[] { "031005" }, h.Codes());
                click(8);
                Harness.OpenMenu().Items.Cast<ToolStripItem>().Single(i => "观察" == i.Text).PerformClick();
                Assert.Equal("观察报价表", h.Title);
            }
        }
    }
}
