/*
 * Stored as an element with Id and Name attributes and one StockCode child per code, without a
 * wrapping list element.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using BRITEZA.RENRILIN.Entity;

namespace BRITEZA.RENRILIN.Client.Common
{
    /// <summary>
    /// 一个自定义板块；编号 0、名称为空的是自选股。
    /// </summary>
    public class UserDefinePlate
    {
        [XmlAttribute]
        public int Id { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlElement("StockCode")]
        public List<StockCode> Codes { get; set; }
    }
}
