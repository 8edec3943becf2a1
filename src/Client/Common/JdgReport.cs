/*
 * Paints and drives one quote table on top of a JDataGrid. Callers assign Columns, fill rows
 * through AddRow, InsertRow and the returned DataRowView, and then page, scroll and select through
 * methods or through the keyboard and mouse. The control keeps only display state. For sorting and
 * reordering it marks what the user asked for and raises Sorted or MovedRowsChanged, leaving the
 * rows themselves to the listener. Selected and DCSelected carry no data, so listeners read the
 * highlighted row back with GetValue.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using BRITEZA.RENRILIN.Entity;

namespace BRITEZA.RENRILIN.Client.Common
{
    /// <summary>
    /// 报价表控件：按页绘制 Grid 中的行，处理翻页、列移动、表头排序、选中和拖动行。
    /// </summary>
    public class JdgReport : UserControl
    {
        private readonly JDataGrid grid;
        /// <summary>
        /// Page position of the row under a left-button press, or -1 when no drag is in progress.
        /// </summary>
        private int dragRow = -1;

        /// <summary>
        /// 翻页后触发：PageIndex 为新页号，PageTotal 为总页数。
        /// </summary>
        public event EventHandler<PagiNationEventArgs> PagiNationChanged;
        public event EventHandler<SortedEventArgs> Sorted;
        public event EventHandler Selected;
        public event EventHandler DCSelected;
        public event EventHandler ColumnsVisibleChanged;
        /// <summary>
        /// 自选股中拖动一行后触发：PageIndex 为原位置，PageTotal 为目标位置，均为页内位置。
        /// </summary>
        public event EventHandler<PagiNationEventArgs> MovedRowsChanged;

        public JdgReport()
        {
            this.grid = new JDataGrid(this);
            this.DoubleBuffered = true;
            this.ResizeRedraw = true;
        }

        public JDataGrid Grid
        {
            get { return this.grid; }
        }

        public bool Line { get; set; }

        public JDataGridColumn[] Columns
        {
            get
            {
                return this.grid.Columns.Items;
            }
            set
            {
                // Table columns are only ever added, never removed, so switching column sets keeps
                // the cells for names used earlier.
                this.grid.Columns.Items = value;
                foreach (JDataGridColumn column in value)
                {
                    if (!this.grid.Table.Columns.Contains(column.Name))
                    {
                        this.grid.Table.Columns.Add(column.Name, column.DataType);
                    }
                }
                // A new column set may have fewer dynamic columns than are currently hidden.
                // Clamping keeps GetShownColumns within range.
                this.grid.Columns.HiddenCount = Math.Min(this.grid.Columns.HiddenCount, this.GetDynamicColumnsCount());
                this.Invalidate();
            }
        }

        public DataRowView AddRow(object value, string column)
        {
            // Only one cell is filled here; the returned view row lets the caller fill the rest,
            // for instance with CalculateColumnsValue. No sort or filter is set on DefaultView
            // here, so its last entry is the row just added.
            DataRow row = this.grid.Table.NewRow();
            row[column] = value;
            this.grid.Table.Rows.Add(row);
            return this.grid.Table.DefaultView[this.grid.Table.Rows.Count - 1];
        }

        /// <summary>
        /// 设置第 index 行（全部行中的索引）的值。
        /// </summary>
        public DataRowView InsertRow(int index, object value, string column)
        {
            // Overwrites a cell of an existing row, so index must already be below the row count.
            this.grid.Table.Rows[index][column] = value;
            return this.grid.Table.DefaultView[index];
        }

        public void Draw()
        {
            this.Invalidate();
        }

        public int GetPageIndex()
        {
            return this.grid.GetPageIndex();
        }

        public int GetPageTotal()
        {
            // Ceiling division: 20 rows at 9 per page make 3 pages, and an empty table has 0
            // pages.
            return (this.grid.Table.Rows.Count + this.grid.RowCount - 1) / this.grid.RowCount;
        }

        public void SetPageIndex(int pageIndex)
        {
            int pageTotal = this.GetPageTotal();
            // The page is clamped into the range 1 to the page total. When the table is empty the
            // page becomes 1, because Max is applied last. Example with 20 rows and 9 per page:
            // page 5 becomes 3 and FirstRowIndex becomes 18. The event fires even when the page
            // did not change.
            pageIndex = Math.Max(1, Math.Min(pageIndex, pageTotal));
            this.grid.FirstRowIndex = (pageIndex - 1) * this.grid.RowCount;
            this.Invalidate();
            if (null != this.PagiNationChanged)
            {
                this.PagiNationChanged(this, new PagiNationEventArgs(pageIndex, pageTotal));
            }
        }

        public int GetDynamicColumnsCount()
        {
            return this.grid.Columns.GetDynamicColumns().Count;
        }

        public int GetHiddenColumnsCount()
        {
            return this.grid.Columns.HiddenCount;
        }

        /// <summary>
        /// 隐藏前 count 个动态列。
        /// </summary>
        public void HiddenColumns(int count)
        {
            // Clamping lets the Left and Right keys pass the count minus or plus one without
            // running past either end.
            this.grid.Columns.HiddenCount = Math.Max(0, Math.Min(count, this.GetDynamicColumnsCount()));
            this.Invalidate();
            if (null != this.ColumnsVisibleChanged)
            {
                this.ColumnsVisibleChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 高亮行的值，没有高亮行时为 null。
        /// </summary>
        public object GetValue(string column)
        {
            int index = this.grid.HighLightIndex;
            // Reads from all rows by absolute index, not from the current page.
            return index >= 0 && index < this.grid.Table.Rows.Count ? this.grid.Table.Rows[index][column] : null;
        }

        /// <summary>
        /// 当前页各行的值。
        /// </summary>
        public List<object> GetValues(string column)
        {
            List<object> values = new List<object>();
            // Returns only the rows of the visible page, in display order; the last page may be
            // short.
            int last = Math.Min(this.grid.FirstRowIndex + this.grid.RowCount, this.grid.Table.Rows.Count);
            for (int i = this.grid.FirstRowIndex; i < last; i++)
            {
                values.Add(this.grid.Table.Rows[i][column]);
            }
            return values;
        }

        public void SetRowHighLight(int x, int y)
        {
            int position = this.grid.GetRowAt(y);
            if (position >= 0)
            {
                // Adding the page position to the first row gives the absolute index that
                // HighLightIndex expects. x is not used.
                this.grid.HighLightIndex = this.grid.FirstRowIndex + position;
                this.Invalidate();
            }
        }

        protected override bool IsInputKey(Keys keyData)
        {
            // Marking these keys as input keys stops WinForms from using them for focus
            // navigation, so the paging and column-scrolling keys reach OnKeyDown.
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Tab:
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                case Keys.PageUp:
                case Keys.PageDown:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.PageDown:
                    // Up and Down are not handled here. Out-of-range pages are caught by the
                    // clamping in SetPageIndex.
                    this.SetPageIndex(this.GetPageIndex() + 1);
                    break;
                case Keys.PageUp:
                    this.SetPageIndex(this.GetPageIndex() - 1);
                    break;
                case Keys.Right:
                    this.HiddenColumns(this.GetHiddenColumnsCount() + 1);
                    break;
                case Keys.Left:
                    this.HiddenColumns(this.GetHiddenColumnsCount() - 1);
                    break;
            }
            base.OnKeyDown(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Taking focus on press lets the key handling above work after a click.
            this.Focus();
            this.dragRow = MouseButtons.Left == e.Button ? this.grid.GetRowAt(e.Y) : -1;
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            int target = this.grid.GetRowAt(e.Y);
            // Fires only in a user-defined plate, and only when the press and release fall on two
            // different rows of the same page. Both positions are relative to the page, so a
            // listener working on all rows adds FirstRowIndex.
            if (this.grid.IsDefinePlate && this.dragRow >= 0 && target >= 0 && target != this.dragRow
                && null != this.MovedRowsChanged)
            {
                this.MovedRowsChanged(this, new PagiNationEventArgs(this.dragRow, target));
            }
            this.dragRow = -1;
            base.OnMouseUp(e);
        }

        /// <summary>
        /// 左键点击表头：该列标上 ￬（已是 ￬ 时标 ￪），其余列去掉箭头，然后按该列排序；
        /// 左键点击行：高亮并选中。
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            if (MouseButtons.Left == e.Button && this.grid.TrackHeader(e.X, e.Y))
            {
                JDataGridColumn clicked = this.grid.Columns[e.X, e.Y];
                if (null != clicked)
                {
                    // Three clicks on one column give ￬, ￪, ￬. Clearing every label also removes
                    // the default mark on 涨跌幅 when another column is clicked.
                    string arrow = clicked.Label.EndsWith("￬") ? "￪" : "￬";
                    foreach (JDataGridColumn column in this.Columns)
                    {
                        column.Label = column.Label.TrimEnd('￪', '￬');
                    }
                    clicked.Label += arrow;
                    this.Invalidate();
                    if (null != this.Sorted)
                    {
                        // Only the column name is passed on; the control does not reorder rows
                        // itself.
                        this.Sorted(this, new SortedEventArgs(clicked.Name));
                    }
                }
            }
            else if (MouseButtons.Left == e.Button && this.grid.GetRowAt(e.Y) >= 0)
            {
                this.SetRowHighLight(e.X, e.Y);
                if (null != this.Selected)
                {
                    this.Selected(this, EventArgs.Empty);
                }
            }
            base.OnMouseClick(e);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            if (MouseButtons.Left == e.Button && this.grid.GetRowAt(e.Y) >= 0)
            {
                this.SetRowHighLight(e.X, e.Y);
                if (null != this.DCSelected)
                {
                    this.DCSelected(this, EventArgs.Empty);
                }
            }
            base.OnMouseDoubleClick(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Style style = this.grid.Style;
            Graphics g = e.Graphics;
            // Headers occupy the first 20-pixel band, right-aligned in 90-pixel slots in shown
            // order.
            g.Clear(style.BackColor);
            List<JDataGridColumn> shown = this.grid.Columns.GetShownColumns();
            int width = JDataGridColumns.ColumnWidth;
            int height = JDataGrid.RowHeight;
            TextFormatFlags right = TextFormatFlags.Right | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine;
            TextFormatFlags left = TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine;
            for (int c = 0; c < shown.Count; c++)
            {
                TextRenderer.DrawText(g, shown[c].Label, this.Font, new Rectangle(c * width, 0, width, height), style.ForeColor, right);
            }
            int last = Math.Min(this.grid.FirstRowIndex + this.grid.RowCount, this.grid.Table.Rows.Count);
            for (int i = this.grid.FirstRowIndex; i < last; i++)
            {
                DataRow row = this.grid.Table.Rows[i];
                // Rows start one band below the header: the first row of the page at y = 20, the
                // next at y = 40.
                int y = (i - this.grid.FirstRowIndex + 1) * height;
                bool highLight = i == this.grid.HighLightIndex;
                if (highLight)
                {
                    using (Brush brush = new SolidBrush(style.SelectColor))
                    {
                        g.FillRectangle(brush, 0, y, this.Width, height);
                    }
                }
                if (this.Line)
                {
                    using (Pen pen = new Pen(style.LineColor))
                    {
                        // Draws the separator along the bottom pixel of the row band.
                        g.DrawLine(pen, 0, y + height - 1, this.Width, y + height - 1);
                    }
                }
                // 数值按涨跌着色：涨为红，跌为绿。
                object change = row.Table.Columns.Contains("涨跌") ? row["涨跌"] : DBNull.Value;
                // Every numeric cell of a row shares one color, taken from that row's 涨跌. A
                // missing or zero change keeps ForeColor.
                Color color = DBNull.Value == change || 0 == Convert.ToDouble(change) ? style.ForeColor
                    : Convert.ToDouble(change) > 0 ? style.UpColor : style.DownColor;
                for (int c = 0; c < shown.Count; c++)
                {
                    Rectangle cell = new Rectangle(c * width, y, width, height);
                    object value = row[shown[c].Name];
                    if (typeof(string) == shown[c].DataType)
                    {
                        Icon icon = highLight ? this.grid.Icoa : this.grid.Ico;
                        // The icon is drawn only in the 代码 cell of rows whose FLAG is the integer
                        // 1, using the highlighted icon on the highlighted row. A DBNull FLAG
                        // never equals 1.
                        if ("代码" == shown[c].Name && 1.Equals(row["FLAG"]) && null != icon)
                        {
                            g.DrawIcon(icon, new Rectangle(cell.X, y + 2, 16, 16));
                        }
                        // Every text cell is shifted 16 pixels whether or not an icon was drawn,
                        // so the text lines up across rows.
                        cell.X += 16;
                        TextRenderer.DrawText(g, Convert.ToString(value), this.Font, cell,
                            "名称" == shown[c].Name ? style.OtherColor : style.ForeColor, left);
                    }
                    else
                    {
                        // Doubles use CellDecimal decimal places; for example, 3.14159 with 2
                        // gives 3.14. Long columns print as whole numbers, and a DBNull cell
                        // prints as an empty string.
                        string text = value is double ? ((double)value).ToString("F" + this.grid.CellDecimal) : Convert.ToString(value);
                        TextRenderer.DrawText(g, text, this.Font, cell, color, right);
                    }
                }
            }
        }
    }
}
