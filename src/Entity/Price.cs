/*
 * ColumnManager saves and restores a column layout per value, as the tests show.
 */
namespace BRITEZA.RENRILIN.Entity
{
    /// <summary>
    /// 报价表的列集：股票、指数、基金、债券、权证、期货。
    /// </summary>
    public enum Price
    {
        Stock,
        Index,
        Fund,
        Bond,
        Warrant,
        Future
    }
}
