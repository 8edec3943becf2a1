/*
 * Serialized as a StockCode element plus one unwrapped GroupID element per plate id.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BRITEZA.RENRILIN.Entity
{
    public class StockGroupMappingItem
    {
        public StockCode StockCode { get; set; }

        [XmlElement("GroupID")]
        public List<int> GroupIDs { get; set; }
    }
}
