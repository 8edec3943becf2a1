/*
 * Joins a security's StockInfo with its raw numbers. Get<T> casts the info with as, so a T that
 * the info is not gives null; the indexer gives null both for a missing field and for a stored
 * null.
 */
using System.Collections.Generic;

namespace BRITEZA.RENRILIN.Entity
{
    /// <summary>
    /// 一只证券的本地数据：基本信息和按字段名保存的原始数值（缺少的值为 null）。
    /// </summary>
    public class StockData
    {
        private readonly StockInfo info;
        private readonly Dictionary<string, double?> values;

        public StockData(StockInfo info, Dictionary<string, double?> values)
        {
            this.info = info;
            this.values = values;
        }

        public T Get<T>() where T : class
        {
            return this.info as T;
        }

        public double? this[string field]
        {
            get
            {
                double? value;
                return this.values.TryGetValue(field, out value) ? value : null;
            }
        }
    }
}
