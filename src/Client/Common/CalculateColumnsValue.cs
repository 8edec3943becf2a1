/*
 * Builds one quote row for a security from the data StockDA loaded, either as a JGenericRow or by
 * writing into an existing grid row. Every public overload goes through GetRow whatever the
 * instrument kind, so they all produce the same fields. GetRow always fills 代码. It fills 名称 and
 * every later MarketDataField only when StockDA knows the code. GetValue derives five fields from
 * raw values and passes the rest through unchanged.
 */
using System;
using System.Data;
using BRITEZA.RENRILIN.Entity;

namespace BRITEZA.RENRILIN.Client.Common
{
    /// <summary>
    /// 由本地数据计算一行报价：涨跌、涨跌幅、振幅、换手率、市盈率为计算值，其余为原始值；
    /// 输入缺少或为 0 时计算值为空。
    /// </summary>
    public static class CalculateColumnsValue
    {
        public static void GetJStockRow(StockCode sc, DataRowView r) { Fill(sc, r); }
        public static void GetJIndexRow(StockCode sc, DataRowView r) { Fill(sc, r); }
        public static void GetJFundRow(StockCode sc, DataRowView r) { Fill(sc, r); }
        public static void GetJBondRow(StockCode sc, DataRowView r) { Fill(sc, r); }
        public static void GetJWarrantRow(StockCode sc, DataRowView r) { Fill(sc, r); }
        public static void GetJFutureRow(StockCode sc, DataRowView r) { Fill(sc, r); }

        public static JGenericRow GetJStockRow(StockCode sc) { return GetRow(sc); }
        public static JGenericRow GetJIndexRow(StockCode sc) { return GetRow(sc); }
        public static JGenericRow GetJFundRow(StockCode sc) { return GetRow(sc); }
        public static JGenericRow GetJBondRow(StockCode sc) { return GetRow(sc); }
        public static JGenericRow GetJWarrantRow(StockCode sc) { return GetRow(sc); }
        public static JGenericRow GetJFutureRow(StockCode sc) { return GetRow(sc); }

        /// <summary>
        /// 填写行中每个字段列的值，缺少的值为 DBNull。
        /// </summary>
        private static void Fill(StockCode sc, DataRowView r)
        {
            JGenericRow row = GetRow(sc);
            foreach (DataColumn column in r.Row.Table.Columns)
            {
                if (Enum.IsDefined(typeof(MarketDataField), column.ColumnName))
                {
                    // A DataRow cell takes DBNull.Value rather than null for a missing value.
                    // Columns not named after a MarketDataField, such as 交易所 and FLAG, are left
                    // untouched.
                    r[column.ColumnName] = row[column.ColumnName] ?? DBNull.Value;
                }
            }
        }

        private static JGenericRow GetRow(StockCode sc)
        {
            JGenericRow row = new JGenericRow(sc);
            row[MarketDataField.代码.ToString()] = sc.StockId;
            StockData sd = StockDA.Get(sc);
            if (null != sd)
            {
                row[MarketDataField.名称.ToString()] = sd.Get<StockInfo>().Name;
                foreach (MarketDataField field in Enum.GetValues(typeof(MarketDataField)))
                {
                    // Relies on 代码 and 名称 coming first in MarketDataField, so every field declared
                    // after them is looked up.
                    if (field > MarketDataField.名称)
                    {
                        row[field.ToString()] = GetValue(sd, field);
                    }
                }
            }
            return row;
        }

        private static double? GetValue(StockData sd, MarketDataField field)
        {
            // Zero is turned into null, and lifted nullable arithmetic makes any expression with a
            // null operand null, so a missing or zero divisor yields an empty cell rather than
            // infinity. Example: 现价 10.5 and 昨收 10 give 涨跌 0.5 and 涨跌幅 5; with 昨收 0, both are
            // null.
            double? price = NonZero(sd["现价"]);
            double? close = NonZero(sd["昨收"]);
            switch (field)
            {
                case MarketDataField.涨跌:
                    return price - close;
                case MarketDataField.涨跌幅:
                    return (price - close) / close * 100;
                case MarketDataField.振幅:
                    return (NonZero(sd["最高"]) - NonZero(sd["最低"])) / close * 100;
                case MarketDataField.换手率:
                    // Turnover is total volume divided by floating shares, times 100.
                    return NonZero(sd["总量"]) / NonZero(sd["流通股本"]) * 100;
                case MarketDataField.市盈率:
                    return price / NonZero(sd["每股收益"]);
                default:
                    return sd[field.ToString()];
            }
        }

        private static double? NonZero(double? value)
        {
            return 0 == value ? null : value;
        }
    }
}
