/*
 * Describes one quote table column: its field name, header text, value type, group, and whether it
 * is shown and frozen.
 */
using System;
using BRITEZA.RENRILIN.Entity;

namespace BRITEZA.RENRILIN.Client.Common
{
    /// <summary>
    /// 报价表的一列：Name 为字段名，Label 为表头文字（排序列带 ￪ 或 ￬）。
    /// 可见且不冻结的列是可左右移动的动态列。
    /// </summary>
    public class JDataGridColumn
    {
        public JDataGridColumn(string name, Type dataType, PriceGroup pg)
        {
            this.Name = name;
            this.Label = name;
            this.DataType = dataType;
            this.PG = pg;
            this.Visible = true;
            // Only the All group, which holds 代码 and 名称 in the default layout, starts frozen.
            // Later changes to PG leave Frozen as it is.
            this.Frozen = PriceGroup.All == pg;
        }

        public string Name { get; private set; }

        public string Label { get; set; }

        public Type DataType { get; private set; }

        public PriceGroup PG { get; set; }

        public bool Visible { get; set; }

        public bool Frozen { get; set; }
    }
}
