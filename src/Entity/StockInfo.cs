/*
 * Name and kind of a security; StockData.Get<StockInfo> returns it.
 */
namespace BRITEZA.RENRILIN.Entity
{
    public class StockInfo
    {
        public string Name { get; set; }

        public InstrumentType InstrumentType { get; set; }
    }
}
