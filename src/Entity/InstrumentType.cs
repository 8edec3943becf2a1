/*
 * Values count from 0 in declaration order, so inserting a member shifts the number of every later
 * one.
 */
namespace BRITEZA.RENRILIN.Entity
{
    /// <summary>
    /// 证券品种。
    /// </summary>
    public enum InstrumentType
    {
        A股,
        B股,
        中小企业板块,
        创业板,
        其它基金,
        指数,
        中证指数,
        认沽认购权证,
        备兑权证,
        国债,
        企业债,
        可转换债券,
        回购,
        附息式国债,
        金融期货,
        可交换债,
        本金支付安排,
        利息支付安排,
        本息平摊式债券,
        零息债券,
        浮动利率债券,
        实物支付债券,
        可交换可转换债券
    }
}
