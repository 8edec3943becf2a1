/*
 * Holds one quote-table row. The exchange byte and the code come from a StockCode at construction,
 * and any other field is stored by name: a name never set reads as null, and setting a name again
 * replaces its value.
 */
using System.Collections.Generic;

namespace BRITEZA.RENRILIN.Entity
{
    /// <summary>
    /// 一行报价：证券的交易所、代码和按字段名保存的值。
    /// </summary>
    public class JGenericRow
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public JGenericRow(StockCode sc)
        {
            this.SecurityExchange = (byte)sc.Exchange;
            this.SecurityId = sc.StockId;
        }

        public byte SecurityExchange { get; private set; }

        public string SecurityId { get; private set; }

        public object this[string field]
        {
            get
            {
                object value;
                return this.values.TryGetValue(field, out value) ? value : null;
            }
            set { this.values[field] = value; }
        }
    }
}
