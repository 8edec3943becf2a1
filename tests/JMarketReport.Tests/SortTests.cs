/*
 * Checks column sorting in the quote report: header clicks send a sort request, relabel the
 * column, reset paging and reorder StockDA's ordered code list. RegainInitData and ResortInitData
 * must keep the order the host holds, and SortGenericRowCompare is checked directly on rows.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BRITEZA.RENRILIN.Client.Common;
using BRITEZA.RENRILIN.Entity;
using Xunit;

namespace JMarketReport.Tests
{
    public class SortTests
    {
        /// <summary>
        /// Header slot of the 现价 column, passed to Harness.Click.
        /// </summary>
        private const int PriceSlot = 3;

        /// <summary>
        /// Prices in the current sorted order, null where a stock has no price.
        /// </summary>
        private static List<double?> Prices()
        {
            return StockDA.GetOrderStockCodeList().Select(sc => StockDA.Get(sc)["现价"]).ToList();
        }

        private static string Label(Harness h, string name)
        {
            return h.Grid.Columns.Single(c => name == c.Name).Label;
        }

        [Fact]
        public void HeaderClicksSortEveryRowByThatColumn()
        {
            using (Harness h = Harness.OpenShares())
            {
                // Starts on a later page so the test can check that sorting jumps back to page 1.
                h.Key(Keys.PageDown);
                h.Click(MouseButtons.Left, PriceSlot, -1);
                Assert.Equal("Request 现价 -1", h.Log.Last());
                Assert.StartsWith("(排序: 现价￬)", h.Hint);
                Assert.Equal("现价￬", Label(h, "现价"));
                Assert.Equal("涨跌幅", Label(h, "涨跌幅"));
                Assert.Equal(1, h.Grid.GetPageIndex());
                List<double?> prices = Prices();
                // Descending with missing prices counted as lowest, so nulls sit at the end, as
                // the next assertion requires.
                Assert.Equal(prices.OrderByDescending(p => p ?? double.MinValue), prices);
                Assert.Null(prices.Last());
                Assert.Equal(StockDA.GetOrderStockCodeList().Take(h.Grid.Grid.RowCount).Select(sc => sc.StockId), h.Codes());

                // A second click on the same header flips the direction.
                h.Click(MouseButtons.Left, PriceSlot, -1);
                Assert.Equal("Request 现价 1", h.Log.Last());
                Assert.StartsWith("(排序: 现价￪)", h.Hint);
                prices = Prices();
                Assert.Equal(prices.OrderBy(p => p ?? double.MinValue), prices);
                Assert.Equal("600087", h.Codes()[0]);
            }
        }

        [Fact]
        public void ResortAndRegainKeepTheHostsOrder()
        {
            using (Harness h = Harness.OpenShares())
            {
                h.Click(MouseButtons.Left, PriceSlot, -1);
                List<StockCode> sorted = new List<StockCode>(StockDA.GetOrderStockCodeList());
                h.Key(Keys.PageDown);
                // Position in the ordered list of the first row on the current page, derived from
                // the report's negative SortOffset.
                int first = -h.Report.SortOffset - 1;

                // Null and empty lists must leave the order untouched.
                h.Report.RegainInitData(null);
                h.Report.RegainInitData(new List<StockCode>());
                Assert.Equal(sorted, StockDA.GetOrderStockCodeList());
                // Two codes handed back in swapped order are written into the current page's slots
                // without changing the list length or duplicating either code.
                h.Report.RegainInitData(new List<StockCode> { sorted[1], sorted[0] });
                List<StockCode> order = StockDA.GetOrderStockCodeList();
                Assert.Equal(sorted.Count, order.Count);
                Assert.Equal(new[] { sorted[1], sorted[0] }, order.GetRange(first, 2));
                Assert.Single(order, sorted[0]);

                // Re-sorting by the active column restores the order from before the regain.
                h.Report.ResortInitData();
                Assert.Equal(sorted, StockDA.GetOrderStockCodeList());

                // Under 代码 there is nothing to re-sort.
                h.Report.InitData(new Category(CategoryType.Instrument, InstrumentType.指数, 1));
                List<StockCode> byCode = new List<StockCode>(StockDA.GetOrderStockCodeList());
                h.Report.ResortInitData();
                Assert.Equal(byCode, StockDA.GetOrderStockCodeList());
            }
        }

        [Fact]
        public void ComparerOrdersEmptyFirstThenNumbersOrText()
        {
            JGenericRow empty = new JGenericRow(new StockCode(ExchangeType.SSE, "600001"));
            JGenericRow ten = new JGenericRow(new StockCode(ExchangeType.SSE, "600000"));
            JGenericRow nine = new JGenericRow(new StockCode(ExchangeType.SZSE, "000001"));
            ten["现价"] = 10.0;
            nine["现价"] = 9.5;
            ten["代码"] = "600000";
            nine["代码"] = "000001";
            List<JGenericRow> rows = new List<JGenericRow> { ten, empty, nine };
            // The row with no 现价 sorts first; then numbers by value (9.5 before 10.0) and, for the
            // string column, text order ("000001" before "600000").
            rows.Sort(new SortGenericRowCompare("现价", typeof(double)));
            Assert.Equal(new[] { empty, nine, ten }, rows);
            rows.Sort(new SortGenericRowCompare("代码", typeof(string)));
            Assert.Equal(new[] { empty, nine, ten }, rows);
        }
    }
}
