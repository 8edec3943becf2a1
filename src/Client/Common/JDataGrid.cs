/*
 * Keeps the rows of a quote table in a DataTable, together with the paging and highlight state
 * that JdgReport reads when drawing and hit-testing. Rows are addressed two ways. HighLightIndex
 * and FirstRowIndex are indexes into all rows, while GetRowAt returns a position within the
 * current page, counted from the first row under the header.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using BRITEZA.RENRILIN.Entity;

namespace BRITEZA.RENRILIN.Client.Common
{
    /// <summary>
    /// 报价表的数据和状态：全部行（代码、交易所、FLAG 和每列一个字段）、当前页、高亮行和绘制设置。
    /// </summary>
    public class JDataGrid
    {
        internal const int RowHeight = 20;

        internal readonly DataTable Table = new DataTable();
        /// <summary>
        /// Index into all rows, or -1 when nothing is highlighted. RemoveAll resets it together
        /// with the rows.
        /// </summary>
        internal int HighLightIndex = -1;
        private readonly Control owner;

        public JDataGrid(Control owner)
        {
            this.owner = owner;
            this.Columns = new JDataGridColumns();
            this.Style = new Style();
            this.CellDecimal = 2;
            // These three columns exist before any display column; JdgReport adds one more for
            // each JDataGridColumn.
            this.Table.Columns.Add("代码", typeof(string));
            this.Table.Columns.Add("交易所", typeof(byte));
            this.Table.Columns.Add("FLAG", typeof(int));
        }

        public JDataGridColumns Columns { get; private set; }

        /// <summary>
        /// 一页能显示的行数（表头占一行）。
        /// </summary>
        public int RowCount
        {
            // Example: a client height of 205 gives 205 / 20 - 1 = 9 rows. A very short control
            // still reports 1, so paging never divides by zero.
            get { return Math.Max(1, this.owner.ClientSize.Height / RowHeight - 1); }
        }

        /// <summary>
        /// 当前页第一行的索引。
        /// </summary>
        public int FirstRowIndex { get; set; }

        public int CellDecimal { get; set; }

        public bool IsDefinePlate { get; set; }

        public Icon Ico { get; set; }

        public Icon Icoa { get; set; }

        public Style Style { get; set; }

        public int GetPageIndex()
        {
            // One-based: with 9 rows per page, FirstRowIndex 18 is page 3.
            return this.FirstRowIndex / this.RowCount + 1;
        }

        public void RemoveAll()
        {
            this.Table.Rows.Clear();
            this.HighLightIndex = -1;
        }

        public bool TrackHeader(int x, int y)
        {
            return y >= 0 && y < RowHeight;
        }

        /// <summary>
        /// y 处的行在当前页中的位置，没有时为 -1。
        /// </summary>
        internal int GetRowAt(int y)
        {
            // Example: y = 45 gives position 1, the second row on the page. A y below 20 lies in
            // the header and is rejected, as is a position past the page or past the last row.
            int position = y / RowHeight - 1;
            return y >= RowHeight && position < this.RowCount
                && this.FirstRowIndex + position < this.Table.Rows.Count ? position : -1;
        }
    }
}
