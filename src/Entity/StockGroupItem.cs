/*
 * One plate, with Id and Name as XML attributes.
 */
using System.Xml.Serialization;

namespace BRITEZA.RENRILIN.Entity
{
    public class StockGroupItem
    {
        [XmlAttribute]
        public int Id { get; set; }

        [XmlAttribute]
        public string Name { get; set; }
    }
}
