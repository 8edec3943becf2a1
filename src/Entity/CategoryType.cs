/*
 * Tells readers of Category which type to cast Value to.
 */
namespace BRITEZA.RENRILIN.Entity
{
    /// <summary>
    /// 报价表的内容类型：品种、板块、自定义板块、选股结果、全市场。
    /// </summary>
    public enum CategoryType
    {
        Instrument,
        StockGroup,
        Define,
        Pick,
        All
    }
}
