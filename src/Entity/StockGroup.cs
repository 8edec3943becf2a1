/*
 * Looks up a plate by Id; an id not in Items gives null.
 */
using System.Collections.Generic;

namespace BRITEZA.RENRILIN.Entity
{
    /// <summary>
    /// 板块列表（NodeDB/StockGroup.xml）。
    /// </summary>
    public class StockGroup
    {
        public List<StockGroupItem> Items { get; set; }

        public StockGroupItem FindStockGroupItem(int id)
        {
            return this.Items.Find(item => id == item.Id);
        }
    }
}
