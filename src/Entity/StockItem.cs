/*
 * Pairs a StockCode with data of any type; both are fixed in the constructor.
 */
namespace BRITEZA.RENRILIN.Entity
{
    public class StockItem<T>
    {
        public StockItem(StockCode stockCode, T data)
        {
            this.StockCode = stockCode;
            this.Data = data;
        }

        public StockCode StockCode { get; private set; }

        public T Data { get; private set; }
    }
}
