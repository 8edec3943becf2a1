/*
 * Draws a row of nine text tabs along the bottom of the window and turns clicks on them into a
 * Category that is announced through OnBottomControlClick. Init measures each title with the
 * current Font and lays the tabs out from left to right, so it must run after Font and Height are
 * set; until it runs no tab exists and clicks do nothing. A tab with a fixed category raises that
 * category at once. Tabs 0, 7 and 8 instead build a popup menu whose items each carry their own
 * Category in Tag and raise it when clicked. A click does not move the highlight; the owner calls
 * SetCurrentItem to mark the active tab.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BRITEZA.RENRILIN.AddIn;
using BRITEZA.RENRILIN.Entity;

namespace BRITEZA.RENRILIN.Client.Common
{
    /// <summary>
    /// 底部标签：0 分类（菜单）、1 沪深A股、2 中小企业板块、3 创业板、4 沪深B股、5 沪深基金、6 自选股、
    /// 7 板块（菜单）、8 自定义（菜单）。选中一项时触发 OnBottomControlClick。
    /// </summary>
    public class BottomControl : UserControl
    {
        private static readonly string[] titles = { "分类", "沪深A股", "中小企业板块", "创业板", "沪深B股", "沪深基金", "自选股", "板块", "自定义" };
        /// <summary>
        /// Indexed in step with titles. A null entry marks a tab that opens a menu instead of
        /// raising a category directly.
        /// </summary>
        private static readonly Category[] categories =
        {
            null,
            new Category(CategoryType.Instrument, InstrumentType.A股, 0),
            new Category(CategoryType.Instrument, InstrumentType.中小企业板块, 0),
            new Category(CategoryType.Instrument, InstrumentType.创业板, 0),
            new Category(CategoryType.Instrument, InstrumentType.B股, 0),
            new Category(CategoryType.Instrument, InstrumentType.其它基金, 0),
            new Category(CategoryType.Define, 0, 0),
            null,
            null
        };
        // 分类菜单：没有自己标签的品种，按交易所列出（沪深的 A股、B股、基金已有标签）。
        private static readonly InstrumentType[] types = { InstrumentType.A股, InstrumentType.B股, InstrumentType.其它基金,
            InstrumentType.认沽认购权证, InstrumentType.国债, InstrumentType.企业债, InstrumentType.可转换债券, InstrumentType.回购, InstrumentType.指数 };
        /// <summary>
        /// Parallel to types: typeNames[t] is the menu label for types[t]. exchangeNames is indexed
        /// by the exchange number that is passed to Category, where 0 is 沪深, 1 is 上证 and 2 is 深证.
        /// </summary>
        private static readonly string[] typeNames = { "A股", "B股", "基金", "权证", "国债", "企债", "可转债", "回购债券", "指数" };
        private static readonly string[] exchangeNames = { "沪深", "上证", "深证" };
        /// <summary>
        /// Hit rectangles for the titles, filled by Init in the same order as titles.
        /// </summary>
        private readonly List<Rectangle> tabs = new List<Rectangle>();
        private int currentItem = 0;

        public event EventHandler<CategoryEventArgs> OnBottomControlClick;

        public BottomControl()
        {
            this.DoubleBuffered = true;
        }

        public Style Style { get; set; }

        public IAddInContainer AddInContainer { get; set; }

        public void Init()
        {
            this.tabs.Clear();
            int x = 0;
            foreach (string title in titles)
            {
                // Each tab gets four pixels of padding. Its height is one less than the control,
                // so the bottom edge of the rectangle is drawn inside the client area.
                int width = TextRenderer.MeasureText(title, this.Font).Width + 4;
                this.tabs.Add(new Rectangle(x, 0, width, this.Height - 1));
                x += width;
            }
            this.Invalidate();
        }

        public void SetCurrentItem(int i)
        {
            this.currentItem = i;
            this.Invalidate();
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            int i = this.tabs.FindIndex(tab => tab.Contains(e.Location));
            // FindIndex returns -1 when the click falls outside every tab, and both branches
            // exclude that case.
            if (i >= 0 && null != categories[i])
            {
                this.Raise(categories[i]);
            }
            else if (i >= 0)
            {
                ContextMenuStrip menu = new ContextMenuStrip();
                if (0 == i)
                {
                    for (int t = 0; t < types.Length; t++)
                    {
                        // Exchanges are listed in the order 上证, 深证, then 沪深.
                        foreach (int exchange in new int[] { 1, 2, 0 })
                        {
                            // The first three types (A股, B股, 基金) skip the 沪深 entry because their
                            // combined list already has its own tab. They get two items each and
                            // the other six types get three, so with the two fixed items below the
                            // menu has 26 entries.
                            if (0 != exchange || t > 2)
                            {
                                this.AddMenuItem(menu, exchangeNames[exchange] + typeNames[t], new Category(CategoryType.Instrument, types[t], exchange));
                            }
                        }
                    }
                    this.AddMenuItem(menu, "中证指数", new Category(CategoryType.Instrument, InstrumentType.中证指数, 1));
                    this.AddMenuItem(menu, "股指期货", new Category(CategoryType.Instrument, InstrumentType.金融期货, 3));
                }
                else if (7 == i)
                {
                    // Reads the group list from Data/NodeDB/StockGroup.xml on every click, so
                    // edits to that file appear the next time the menu opens.
                    foreach (StockGroupItem item in StockDA.Load<StockGroup>(LocalDBType.NodeDB).Items)
                    {
                        this.AddMenuItem(menu, item.Name, new Category(CategoryType.StockGroup, item.Id, 0));
                    }
                }
                else
                {
                    // Only tab 8 reaches this branch. Plates with Id 0 are left out of the menu.
                    foreach (UserDefinePlate plate in UserDefineFactory.GetInstance().Plates.FindAll(p => 0 != p.Id))
                    {
                        this.AddMenuItem(menu, plate.Name, new Category(CategoryType.Define, plate.Id, 0));
                    }
                }
                // Opens upward from the left edge of the clicked tab, because the menu is anchored
                // at the top of this bottom strip.
                menu.Show(this, new Point(this.tabs[i].Left, 0), ToolStripDropDownDirection.AboveRight);
            }
            base.OnMouseClick(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Falls back to a default Style when none is assigned.
            Style style = this.Style ?? new Style();
            for (int i = 0; i < this.tabs.Count; i++)
            {
                Color color = i == this.currentItem ? style.FlagColor : style.ForeColor;
                using (Pen pen = new Pen(color))
                {
                    e.Graphics.DrawRectangle(pen, this.tabs[i]);
                }
                TextRenderer.DrawText(e.Graphics, titles[i], this.Font, this.tabs[i], color,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
        }

        private void AddMenuItem(ContextMenuStrip menu, string text, Category category)
        {
            ToolStripItem item = menu.Items.Add(text);
            item.Tag = category;
            // The handler reads the category back from the clicked item's Tag rather than
            // capturing it in the lambda.
            item.Click += (sender, e) => this.Raise((Category)((ToolStripItem)sender).Tag);
        }

        private void Raise(Category category)
        {
            if (null != this.OnBottomControlClick)
            {
                this.OnBottomControlClick(this, new CategoryEventArgs(category));
            }
        }
    }
}
