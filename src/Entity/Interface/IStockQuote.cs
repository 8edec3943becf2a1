/*
 * Exposes only the signed-in state of the quote service.
 */
namespace BRITEZA.RENRILIN.Entity.Interface
{
    /// <summary>
    /// 行情服务，由加载插件的客户端提供。
    /// </summary>
    public interface IStockQuote
    {
        bool IsAuthenicated { get; }
    }
}
