/*
 * Holds the column array and the number of dynamic columns scrolled off to the left, and maps x
 * positions to columns at a fixed width of 90 pixels.
 */
using System.Collections.Generic;

namespace BRITEZA.RENRILIN.Client.Common
{
    /// <summary>
    /// 报价表的列和它们的横向位置：先是可见的冻结列，再是跳过被隐藏的那几列之后的动态列。
    /// </summary>
    public class JDataGridColumns
    {
        internal const int ColumnWidth = 90;

        internal JDataGridColumn[] Items = new JDataGridColumn[0];
        internal int HiddenCount = 0;

        /// <summary>
        /// (x, y) 处的列，没有时为 null。
        /// </summary>
        public JDataGridColumn this[int x, int y]
        {
            get
            {
                List<JDataGridColumn> shown = this.GetShownColumns();
                int i = x / ColumnWidth;
                // y is not used. For example, x = 200 falls in slot 2, the third shown column.
                return x >= 0 && i < shown.Count ? shown[i] : null;
            }
        }

        internal List<JDataGridColumn> GetDynamicColumns()
        {
            return new List<JDataGridColumn>(this.Items).FindAll(c => c.Visible && !c.Frozen);
        }

        internal List<JDataGridColumn> GetShownColumns()
        {
            List<JDataGridColumn> shown = new List<JDataGridColumn>(this.Items).FindAll(c => c.Visible && c.Frozen);
            List<JDataGridColumn> dynamic = this.GetDynamicColumns();
            // HiddenCount must not exceed the number of dynamic columns; JdgReport keeps this by
            // clamping whenever it sets the count or the columns.
            shown.AddRange(dynamic.GetRange(this.HiddenCount, dynamic.Count - this.HiddenCount));
            return shown;
        }
    }
}
