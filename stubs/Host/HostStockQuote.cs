// Stand-in for the client's quote service: never signed in to a quote server, so the add-in draws
// its pages from the local data.
using BRITEZA.RENRILIN.Entity.Interface;

namespace Host
{
    public class HostStockQuote : IStockQuote
    {
        public bool IsAuthenicated
        {
            get { return false; }
        }
    }
}
