/*
 * For example, 代码 is 1, 涨跌幅 is 3, and 市盈率, the last of eighteen, is 18.
 */
namespace BRITEZA.RENRILIN.Entity
{
    /// <summary>
    /// 报价表的字段（列名）。从 1 开始连续编号：在 Enum.GetNames 中的位置加 1 即为其值。
    /// </summary>
    public enum MarketDataField
    {
        代码 = 1,
        名称,
        涨跌幅,
        现价,
        涨跌,
        总量,
        总金额,
        今开,
        最高,
        最低,
        昨收,
        振幅,
        换手率,
        总股本,
        流通股本,
        每股收益,
        每股净资产,
        市盈率
    }
}
