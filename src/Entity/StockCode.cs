/*
 * Serialized as two XML attributes. default(StockCode) has Exchange 0, which no ExchangeType
 * member names, and a null StockId, so IsEmpty is true for it.
 */
using System.Xml.Serialization;

namespace BRITEZA.RENRILIN.Entity
{
    /// <summary>
    /// 证券代码：交易所加代码，按值比较。
    /// </summary>
    public struct StockCode
    {
        public StockCode(ExchangeType exchange, string stockId)
            : this()
        {
            this.Exchange = exchange;
            this.StockId = stockId;
        }

        [XmlAttribute]
        public ExchangeType Exchange { get; set; }

        [XmlAttribute]
        public string StockId { get; set; }

        public bool IsEmpty
        {
            get { return string.IsNullOrEmpty(this.StockId); }
        }
    }
}
