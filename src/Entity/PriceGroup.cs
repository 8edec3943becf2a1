namespace BRITEZA.RENRILIN.Entity
{
    /// <summary>
    /// 列所属的组：始终显示（All）、行情、财务，已删除的列为 None。
    /// </summary>
    public enum PriceGroup
    {
        None,
        All,
        Market,
        Finance
    }
}
