/*
 * Deserialized list tying each security to the ids of its plates.
 */
using System.Collections.Generic;

namespace BRITEZA.RENRILIN.Entity
{
    /// <summary>
    /// 证券所属的板块（NodeDB/StockGroupMapping.xml）。
    /// </summary>
    public class StockGroupMapping
    {
        public List<StockGroupMappingItem> Items { get; set; }
    }
}
