/*
 * Draws a two-cell switch between column groups and reports clicks. A click picks the cell from
 * its x position, marks it current, repaints and raises TopControlHandler with the PriceGroup at
 * the same index of groups. OnPaint outlines the current cell and colors its label with FlagColor,
 * the other label with ForeColor, both taken from the Style passed to Init.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BRITEZA.RENRILIN.Entity;

namespace BRITEZA.RENRILIN.Client.Common
{
    /// <summary>
    /// 行情/财务切换：点击一项时标记它并触发 TopControlHandler。
    /// </summary>
    public class TopControl : UserControl
    {
        /// <summary>
        /// The label at index i selects the group at index i of groups, so both arrays must keep
        /// the same length and order.
        /// </summary>
        private static readonly string[] items = { "行情", "财务" };
        private static readonly PriceGroup[] groups = { PriceGroup.Market, PriceGroup.Finance };
        private int currentItem = 0;
        private Style style = new Style();

        public event EventHandler<TopControlEventArgs> TopControlHandler;

        public TopControl()
        {
            this.DoubleBuffered = true;
        }

        public void Init(Style style)
        {
            this.style = style;
            this.Invalidate();
        }

        public void SetCurrentItem(int i)
        {
            this.currentItem = i;
            this.Invalidate();
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            // Scales x to a cell index: on a 200-wide control, x 150 gives 150*2/200 = 1 (财务). The
            // clamp keeps a click at or past the right edge on the last cell.
            int i = Math.Min(Math.Max(0, e.X * items.Length / this.Width), items.Length - 1);
            this.SetCurrentItem(i);
            if (null != this.TopControlHandler)
            {
                this.TopControlHandler(this, new TopControlEventArgs(groups[i]));
            }
            base.OnMouseClick(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int width = this.Width / items.Length;
            for (int i = 0; i < items.Length; i++)
            {
                Rectangle item = new Rectangle(i * width, 0, width - 1, this.Height - 1);
                Color color = i == this.currentItem ? this.style.FlagColor : this.style.ForeColor;
                if (i == this.currentItem)
                {
                    using (Pen pen = new Pen(color))
                    {
                        e.Graphics.DrawRectangle(pen, item);
                    }
                }
                TextRenderer.DrawText(e.Graphics, items[i], this.Font, item, color,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
        }
    }
}
