/*
 * Opens the quote table in the test harness with several categories and checks the title, sort
 * hint, rows and values it shows from the local data. One test checks the derived columns built by
 * CalculateColumnsValue against the raw StockDA numbers, including missing inputs and a code with
 * no local data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRITEZA.RENRILIN.Client.Common;
using BRITEZA.RENRILIN.Entity;
using Xunit;

namespace JMarketReport.Tests
{
    public class CategoryTests
    {
        [Fact]
        public void ShowsTheQuoteTableOfAMarketCategory()
        {
            using (Harness h = Harness.OpenShares())
            {
                Assert.Equal("沪深A股报价表", h.Title);
                Assert.StartsWith("(排序: 涨跌幅￬)", h.Hint);
                List<string> codes = h.Codes();
                // The first page is full, so it holds exactly as many codes as the grid has rows;
                // the A-share list fills two pages in the 800 by 600 form.
                Assert.Equal(h.Grid.Grid.RowCount, codes.Count);
                Assert.Equal(2, h.Grid.GetPageTotal());
                // 浦发银行 in src/Data: 现价 21.46, 昨收 20.26.
                Assert.Equal("600000", codes[0]);
                Assert.Equal("浦发银行", h.Values("名称")[0]);
                // 涨跌 is 现价 minus 昨收: 21.46 - 20.26 = 1.20. 涨跌幅 is 1.20 / 20.26 * 100, about 5.92.
                Assert.Equal(1.20, (double)h.Values("涨跌")[0], 6);
                Assert.Equal(1.20 / 20.26 * 100, (double)h.Values("涨跌幅")[0], 6);
                // 长航油运 has no price: the price and what is computed from it stay empty.
                int i = codes.IndexOf("600087");
                // Empty cells read back as DBNull.Value, not null, while 昨收, which does not depend
                // on the price, is still filled.
                Assert.Equal(DBNull.Value, h.Values("现价")[i]);
                Assert.Equal(DBNull.Value, h.Values("涨跌幅")[i]);
                Assert.Equal(39.7, (double)h.Values("昨收")[i], 6);
            }
        }

        [Fact]
        public void DerivedValuesFollowTheirInputs()
        {
            JGenericRow row = CalculateColumnsValue.GetJStockRow(new StockCode(ExchangeType.SSE, "600000"));
            StockData sd = StockDA.Get(new StockCode(ExchangeType.SSE, "600000"));
            // The derived columns must equal these formulas exactly: 振幅 from the high, the low and
            // the previous close, 换手率 from volume over floating shares, and 市盈率 from price over
            // earnings per share.
            Assert.Equal((sd["最高"] - sd["最低"]) / sd["昨收"] * 100, (double?)row["振幅"]);
            Assert.Equal(sd["总量"] / sd["流通股本"] * 100, (double?)row["换手率"]);
            Assert.Equal(sd["现价"] / sd["每股收益"], (double?)row["市盈率"]);
            // 美的电器 has no 每股收益; a code outside the local DB has only its code.
            Assert.Null(CalculateColumnsValue.GetJStockRow(new StockCode(ExchangeType.SZSE, "000527"))["市盈率"]);
            JGenericRow unknown = CalculateColumnsValue.GetJStockRow(new StockCode(ExchangeType.SZSE, "999999"));
            Assert.Equal("999999", unknown["代码"]);
            Assert.Null(unknown["现价"]);
        }

        [Fact]
        public void EachCategoryShowsItsOwnRowsAndTitle()
        {
            using (Harness h = new Harness(new Category(CategoryType.Instrument, InstrumentType.A股, 2)))
            {
                Assert.Equal("深证A股报价表", h.Title);
                // Exchange 2 keeps only rows whose 交易所 value is the byte 2, and the title changes
                // to 深证A股.
                Assert.All(h.Values("交易所"), e => Assert.Equal((byte)2, e));
                Assert.Contains("002024", h.Codes());
                Assert.Contains("300001", h.Codes());
                // The same TopControl, found by name, is checked after each reload: it is visible
                // for share tables and hidden for indexes and futures.
                TopControl top = h.Report.Controls.Find("topControl", true).OfType<TopControl>().Single();
                Assert.True(top.Visible);

                // Index tables default to sorting by 代码 and keep the 涨跌幅 column label unchanged.
                h.Report.InitData(new Category(CategoryType.Instrument, InstrumentType.指数, 1));
                Assert.Equal("上证指数报价表", h.Title);
                Assert.StartsWith("(排序: 代码￬)", h.Hint);
                Assert.Equal(new[] { "000001", "000009", "000010", "000016", "000011", "000012", "000013", "000002", "000003", "000017", "000300" }, h.Codes());
                Assert.Equal("涨跌幅", h.Grid.Columns.Single(c => "涨跌幅" == c.Name).Label);
                Assert.False(top.Visible);

                h.Report.InitData(new Category(CategoryType.Instrument, InstrumentType.金融期货, 3));
                Assert.Equal("股指期货报价表", h.Title);
                Assert.Equal(new[] { "IF1013", "IF1012", "IF1101", "IF1103" }, h.Codes());
                Assert.False(top.Visible);

                h.Report.InitData(new Category(CategoryType.Instrument, InstrumentType.B股, 0));
                Assert.Equal("沪深B股报价表", h.Title);
                // Exchange 0 puts rows of both exchanges in one table, as 沪深 in the title shows.
                Assert.Equal(new[] { "900901", "900905", "200002", "200625" }, h.Codes());
                Assert.True(top.Visible);
            }
        }
    }
}
