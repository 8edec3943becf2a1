namespace BRITEZA.RENRILIN.Entity
{
    /// <summary>
    /// 交易所：1 上证，2 深证，3 中金所（股指期货）。
    /// </summary>
    public enum ExchangeType : byte
    {
        SSE = 1,
        SZSE = 2,
        CFFEX = 3
    }
}
