/*
 * Renders a paged quote table for one category of securities: an exchange and instrument filter, a
 * stock group, a user list or a picked list. The control wraps a JdgReport grid, a top group
 * switch, a bottom category bar and two scroll bars. InitData builds the ordered code list in the
 * stockList field, adds placeholder rows and calls Draw, which fills only the rows of the visible
 * page through CalculateColumnsValue. Sorting, paging, Tab and the top control change sortField,
 * sortOffset or priceGroup, then redraw and raise Request. sortOffset carries both the sort
 * direction and the first visible index, and Draw, RegainInitData and the paging handler all read
 * it that way.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using DevExpress.XtraEditors;
using BRITEZA.RENRILIN.Entity;
using BRITEZA.RENRILIN.Entity.Interface;
using BRITEZA.RENRILIN.IoC;
using BRITEZA.RENRILIN.AddIn;
using BRITEZA.RENRILIN.Client.Common;

namespace BRITEZA.RENRILIN.AddIns
{
    /// <summary>
    /// The paging handler reads stockQuote.IsAuthenicated, so the StockQuote dependency has to be
    /// set before the user changes page.
    /// </summary>
    public class JMarketReport : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Raised after a page change or a sort, with the grid's own event arguments, once
        /// SortField and SortOffset already hold the new state.
        /// </summary>
        public event EventHandler Request;
        /// <summary>
        /// Selected and DCSelected are re-raised from the grid's events with this control as the
        /// sender.
        /// </summary>
        public event EventHandler Selected;
        public event EventHandler DCSelected;
        /// <summary>
        /// Raised only for right clicks outside the column header; a right click on the header
        /// opens the column menu instead.
        /// </summary>
        public event EventHandler<MouseEventArgs> OnRightButtonClick;
        /// <summary>
        /// Forwards the bottom bar's category clicks with the bottom bar's own sender and
        /// arguments.
        /// </summary>
        public event EventHandler<CategoryEventArgs> OnBottomControlClick;

        /// <summary>
        /// Chooses which CalculateColumnsValue row builder and which ColumnManager column set are
        /// used; ReadGridViewColumns sets it from the instrument type, and the Pick branch sets it
        /// directly.
        /// </summary>
        private Price price = Price.Stock;
        /// <summary>
        /// Decides which columns BindVisibleColumns shows. Tab and the top control switch it
        /// between Market and Finance.
        /// </summary>
        private PriceGroup priceGroup = PriceGroup.Market;
        /// <summary>
        /// The sign gives the direction: positive after an ￪ sort, negative after a ￬ sort. The
        /// magnitude minus one is the stockList index of the first visible row, so -41 means
        /// descending with rows starting at index 40. A value of 1 or -1 means the first page.
        /// </summary>
        private int sortOffset = -1;
        /// <summary>
        /// Text shown in jLabelPoint. It is rebuilt with this same format wherever the sort field
        /// or direction changes, so the label and the sort state stay in step.
        /// </summary>
        private string sortMessage = string.Format("({0} {1}{2}) {3}", "排序:", MarketDataField.涨跌幅.ToString(), "￬", "列移动: ←→ 键; 翻页: PageUp PageDown 键");
        /// <summary>
        /// Exposed through SortField. The default of 涨跌幅 descending matches the default sortOffset
        /// of -1 and the default message.
        /// </summary>
        private MarketDataField sortField = MarketDataField.涨跌幅;
        /// <summary>
        /// Editable column list for the current price. Its order becomes the grid's column order,
        /// and positions in it are what the header menu inserts at.
        /// </summary>
        private List<JDataGridColumn> columns = null;
        //[#ABB40] 为保持现在的代码数进行缩减定义的数据；
        private List<StockCode> stockList = new List<StockCode>();
        /// <summary>
        /// Codes of user list 0, reloaded by every Draw outside that list. Each drawn row's FLAG
        /// column is set to 1 when its code is in this list.
        /// </summary>
        private List<StockCode> defineSCS = new List<StockCode>();
        /// <summary>
        /// Static, so every instance shares it; the first OnLoad fills it. Exchange-1 index lists
        /// ordered by code get these codes moved to the front.
        /// </summary>
        private static List<StockCode> specialSCS = null;
        /// <summary>
        /// True only while user list 0 is shown. It enables row moving, which is written back
        /// through UserDefineFactory, and it makes Draw skip FLAG marking.
        /// </summary>
        private bool isDefinePlate = false;
        private IAddInContainer addInContainer = null;
        private IStockQuote stockQuote = null;        
        private Style style = new Style();
        /// <summary>
        /// Category last passed to InitData, read back through the Category property and by
        /// SortGridFields' special-code check.
        /// </summary>
        private Category category = new Category(CategoryType.Instrument, InstrumentType.A股, 1);
        private DateTime dateTime = DateTime.Now;
        /// <summary>
        /// Static, so one font object serves every instance; SetStyle assigns it to the title
        /// label.
        /// </summary>
        private static readonly Font titleFont = new Font("Arial", 9, FontStyle.Regular);

        private JdgReport jdgReport;
        private System.Windows.Forms.Panel panelTitle;
        private TopControl topControl;
        private System.Windows.Forms.Label jLabelPoint;
        private System.Windows.Forms.Label jLabelTitleMessage;
        private System.Windows.Forms.Panel pnlBottom;
        private DevExpress.XtraEditors.VScrollBar jvScrollBar;
        private DevExpress.XtraEditors.HScrollBar jhScrollBar;
        private DevExpress.LookAndFeel.DefaultLookAndFeel defaultLookAndFeel;
        private BottomControl bottomControl;
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// InitializeComponent creates the grid and child controls, so it must run before the
        /// handlers below are attached to them.
        /// </summary>
        public JMarketReport()
        {
            InitializeComponent();
            // Tab swaps the Market and Finance groups and shows the choice in the top control as
            // item 0 or 1. Futures lists ignore Tab. Any other group value stays unchanged but
            // still rebinds and redraws.
            jdgReport.KeyDown += (sender, e) =>
            {
                switch (e.KeyCode)
                {
                    case Keys.Tab: //[#ABB40] 采集状区切换;
                        {
                            if (price != Price.Future)
                            {
                                if (PriceGroup.Market == priceGroup)
                                {
                                    priceGroup = PriceGroup.Finance;
                                    topControl.SetCurrentItem(1);
                                }
                                else if (PriceGroup.Finance == priceGroup)
                                {
                                    priceGroup = PriceGroup.Market;
                                    topControl.SetCurrentItem(0);
                                }
                                BindVisibleColumns();
                                Draw();
                            }
                        }
                        break;
                }
            };
            // Recomputes sortOffset for the new page and keeps its sign. With 20 rows per page,
            // going to page 3 turns a descending offset into -(2*20)-1 = -41 and an ascending one
            // into 2*20+1 = 41; Draw then starts at index 40. Returning to page 1 resets the
            // offset to -1 or 1.
            jdgReport.PagiNationChanged += (sender, e) =>
            {
                // The grid's RowCount is taken as the page size, here and in Draw and the row-move
                // handler alike.
                int pageSize = jdgReport.Grid.RowCount;
                if (1 == e.PageIndex && sortOffset < 0)
                {
                    this.sortOffset = -1;
                }
                else if (1 == e.PageIndex && sortOffset > 0)
                {
                    this.sortOffset = 1;
                }
                else if (1 < e.PageIndex && sortOffset < 0)
                {
                    this.sortOffset = (e.PageIndex - 1) * pageSize * -1 - 1;
                }
                else if (1 < e.PageIndex && sortOffset > 0)
                {
                    this.sortOffset = (e.PageIndex - 1) * pageSize + 1;
                }
                // The host hears about the new offset before any local redraw.
                if (null != this.Request)
                {
                    this.Request(sender, e);
                }
                // The control redraws itself only when stockQuote is not authenticated; otherwise
                // this handler does not redraw.
                if (!stockQuote.IsAuthenicated)
                {
                    this.Draw();
                }
            };
            // A top-control choice sets the group directly from the event, unlike Tab, which
            // toggles it.
            topControl.TopControlHandler += (sender, e) =>
            {
                priceGroup = e.PriceGroup;
                BindVisibleColumns();
                Draw();
            };
            // Returns to the first row, maps the clicked column to sortField, reads the direction
            // from the ￪ or ￬ arrow in the column label, reorders stockList and notifies the host.
            jdgReport.Sorted += (sender, e) =>
            {
                this.jdgReport.Grid.FirstRowIndex = 0;
                JDataGridColumn column = Array.Find(jdgReport.Columns, g => e.Name == g.Name);
                string[] names = Enum.GetNames(typeof(MarketDataField));
                // sortField becomes the enum value whose integer is the name's position in the
                // declared names plus one; a name at position 4 yields (MarketDataField)5. A name
                // not found, or found at position 0, gives 代码.
                int index = Array.IndexOf(names, e.Name);
                if (index != -1 && index != 0)
                {
                    this.sortField = (MarketDataField)(index + 1); //[#ABB40] 因添加代码字段而错开；
                }
                else
                {
                    this.sortField = MarketDataField.代码;
                }
                // sortOffset and sortMessage are set before SortGridFields runs, because it ends
                // in Draw, which reads sortOffset. A label with neither arrow leaves the order and
                // the offset unchanged, but Request is still raised.
                if (column.Label.Contains("￪"))
                {
                    this.sortOffset = 1;
                    this.sortMessage = string.Format("({0} {1}{2}) {3}", "排序:", e.Name, "￪", "列移动: ←→ 键; 翻页: PageUp PageDown 键");
                }
                if (column.Label.Contains("￬"))
                {
                    this.sortOffset = -1;
                    this.sortMessage = string.Format("({0} {1}{2}) {3}", "排序:", e.Name, "￬", "列移动: ←→ 键; 翻页: PageUp PageDown 键");
                }
                if (column.Label.Contains("￪"))
                {
                    SortGridFields(e.Name, true);
                }
                if (column.Label.Contains("￬"))
                {
                    SortGridFields(e.Name, false);
                }
                if (null != this.Request)
                {
                    this.Request(sender, e);
                }
                jLabelPoint.Text = this.sortMessage;
            };
            // A right click on the header finds the column's position in columns. Positions 0 and
            // 1 get the short menu and later positions the full one. A header column that is not
            // in columns gives -1 and no menu.
            jdgReport.MouseClick += (sender, e) =>
            {
                if (MouseButtons.Right == e.Button && null != OnRightButtonClick
                    && !this.jdgReport.Grid.TrackHeader(e.X, e.Y))
                {
                    this.OnRightButtonClick(this, e);
                }
                else if (MouseButtons.Right == e.Button && jdgReport.Grid.TrackHeader(e.X, e.Y))
                {
                    int i = columns.FindIndex(c => null != this.jdgReport.Grid.Columns[e.X, e.Y]
                        && c.Name == this.jdgReport.Grid.Columns[e.X, e.Y].Name);
                    if (i >= 2)
                    {
                        this.PopUp(e.X, e.Y, jdgReport.Grid.Columns[e.X, e.Y].Name, i, true);
                    }
                    else if (i >= 0 && i < 2)
                    {
                        this.PopUp(e.X, e.Y, jdgReport.Grid.Columns[e.X, e.Y].Name, i, false);
                    }
                }
            };
            // Grid selections are re-raised only when someone subscribes, with this control as the
            // sender.
            jdgReport.Selected += (sender, e) =>
            {
                if (null != this.Selected)
                {
                    this.Selected(this, e);
                }
            };
            jdgReport.DCSelected += (sender, e) =>
            {
                if (null != this.DCSelected)
                {
                    this.DCSelected(this, e);
                }
            };

            // Keeps the scroll bars in step with the grid. The vertical bar spans pages 1 to the
            // total, with a maximum of at least 1 so the range stays valid when there are no
            // pages, and it is disabled for a single page. The horizontal bar's value is the count
            // of hidden columns.
            jdgReport.ColumnsVisibleChanged += (sender, e) =>
            {
                int pageTotal = this.jdgReport.GetPageTotal();
                this.jvScrollBar.Maximum = pageTotal > 0 ? pageTotal : 1;
                this.jvScrollBar.Minimum = 1;
                this.jvScrollBar.Value = this.jdgReport.GetPageIndex();
                this.jvScrollBar.Enabled = this.jvScrollBar.Maximum > 1;
                this.jhScrollBar.Maximum = jdgReport.GetDynamicColumnsCount();
                this.jhScrollBar.Minimum = 0;
                this.jhScrollBar.Value = this.jdgReport.GetHiddenColumnsCount();
            };
            // Only for user list 0. Here e.PageIndex and e.PageTotal are read as the moved row's
            // old and new positions within the current page, and the matching code is moved inside
            // stockList. Either value being -1, or an old position past the list, makes this a
            // no-op.
            jdgReport.MovedRowsChanged += (sender, e) =>
            {
                if (isDefinePlate && e.PageIndex != -1 && e.PageTotal != -1 && e.PageIndex < stockList.Count)
                {
                    StockCode sc;
                    if (this.jdgReport.Grid.GetPageIndex() == 1)
                    {
                        // On page 1 the row positions are stockList indexes as they are.
                        sc = stockList[e.PageIndex];
                        stockList.RemoveAt(e.PageIndex);
                        stockList.Insert(e.PageTotal, sc);
                    }
                    else
                    {
                        // Away from page 1, both positions are shifted by the rows of the pages
                        // before this one to get stockList indexes.
                        int first = (this.jdgReport.Grid.GetPageIndex() - 1) * this.jdgReport.Grid.RowCount;
                        // Example: page 2 with 20 rows, moving row 3 to row 5 gives first = 20, so
                        // index 23 is removed and the code is inserted at index 25 of the
                        // shortened list.
                        sc = stockList[first + e.PageIndex];
                        stockList.RemoveAt(first + e.PageIndex);
                        stockList.Insert(first + e.PageTotal, sc);
                    }
                    //删除存储并重新存储自选股相关记录
                    UserDefineFactory.GetInstance().DeleteFromPlate(string.Empty);
                    // The whole reordered stockList is stored, not only the current page, so the
                    // order on other pages is kept.
                    UserDefineFactory.GetInstance().InsertToPlate(string.Empty, stockList);
                    this.Draw();
                }
            };
            // Re-raised only when a subscriber exists, with the bottom bar's own sender and
            // arguments.
            this.bottomControl.OnBottomControlClick += (sender, arg) => { if (null != this.OnBottomControlClick) { this.OnBottomControlClick(sender, arg); } };
        }

        /// <summary>
        /// Setter-only property filled through DependencyAttribute. It passes the container on to
        /// the bottom bar and loads the grid's two icons, named star and stara, through
        /// VersionUtility.
        /// </summary>
        [DependencyAttribute]
        public IAddInContainer AddInContainer
        {
            set
            {
                addInContainer = value;
                bottomControl.AddInContainer = addInContainer;

                this.jdgReport.Grid.Ico = VersionUtility.GetObject<Icon>("star");
                this.jdgReport.Grid.Icoa = VersionUtility.GetObject<Icon>("stara");
            }
        }
        /// <summary>
        /// Setter-only injection. The paging handler reads this quote source to decide whether to
        /// redraw locally.
        /// </summary>
        [DependencyAttribute]
        public IStockQuote StockQuote
        {
            set { stockQuote = value; }
        }
        /// <summary>
        /// The new style goes to the bottom bar at once; the grid, labels and top control only pick
        /// it up on the next SetStyle, which InitData and Draw both call.
        /// </summary>
        [DependencyAttribute]
        public Style Style
        {
            set
            {
                this.style = value;
                this.bottomControl.Style = this.style;
            }

        }
        public Category Category
        {
            get
            {
                return this.category;
            }
        }
        /// <summary>
        /// Read-only view of the sort field, updated by the Sorted handler, InitData and
        /// ResortInitData.
        /// </summary>
        public MarketDataField SortField
        {
            get
            {
                return this.sortField;
            }
        }
        /// <summary>
        /// Read-only view of the encoded direction and start index; see the field for how the sign
        /// and magnitude are read.
        /// </summary>
        public int SortOffset
        {
            get
            {
                return this.sortOffset;
            }
        }

        /// <summary>
        /// 初始化这个报价表,添加列,和要显示的数据 
        /// </summary>
        /// <param name="category">这个报价表要显示的内容类型</param>
        public void InitData(Category category)
        {
            // Style is applied before any rows are built, so the grid already has its style when
            // Draw runs.
            SetStyle();
            //切换时，都将定位到第1页
            this.jdgReport.Grid.FirstRowIndex = 0;
            // Every call starts from the first page with 涨跌幅 descending and no row moving; some
            // branches below switch the sort field to 代码.
            this.sortOffset = -1;
            this.category = category;
            this.sortField = MarketDataField.涨跌幅;
            this.sortMessage = string.Format("({0} {1}{2}) {3}", "排序:", MarketDataField.涨跌幅.ToString(), "￬", "列移动: ←→ 键; 翻页: PageUp PageDown 键");
            isDefinePlate = false;
            this.jdgReport.Grid.IsDefinePlate = false;

            IEnumerable<StockItem<StockData>> stockList = null;
            switch (category.Type)
            {
                case CategoryType.Instrument:
                    // && binds tighter than ||, so this holds for every exchange-3 list and for
                    // exchange-1 index lists, and both are shown ordered by code.
                    if (3 == category.Exchange || 1 == category.Exchange
                        && (InstrumentType)category.Value == InstrumentType.指数) //[#ABB40] 因为期货和IF合约的代码格式不一样，只能默认排序。
                    {
                        this.sortField = MarketDataField.代码;
                        this.sortMessage = string.Format("({0} {1}{2}) {3}", "排序:", MarketDataField.代码.ToString(), "￬", "列移动: ←→ 键; 翻页: PageUp PageDown 键");
                    }

                    jdgReport.Grid.RemoveAll();
                    // Sets price and loads its columns before rows are added, so UpdateRow and the
                    // column set match the instrument type.
                    ReadGridViewColumns((InstrumentType)category.Value);
                    //获取界面上需要显示的股票列表
                    if (0 == category.Exchange)
                    {
                        if ((InstrumentType)category.Value == InstrumentType.A股)
                        {
                            stockList = StockDA.GetStockList(
                                stock =>
                                {
                                    if (null == stock.Data) return false;
                                    return stock.Data.Get<StockInfo>().InstrumentType == (InstrumentType)category.Value
                                        || stock.Data.Get<StockInfo>().InstrumentType == InstrumentType.中小企业板块 || stock.Data.Get<StockInfo>().InstrumentType == InstrumentType.创业板;
                                });
                        }
                        else if ((InstrumentType)category.Value == InstrumentType.指数)
                        {
                            stockList = StockDA.GetStockList(
                                stock =>
                                {
                                    if (null == stock.Data) return false;
                                    return stock.Data.Get<StockInfo>().InstrumentType == (InstrumentType)category.Value
                                        || stock.Data.Get<StockInfo>().InstrumentType == InstrumentType.中证指数;
                                });
                        }
                        else
                        {
                            stockList = StockDA.GetStockList(
                                stock =>
                                {
                                    if (null == stock.Data) return false;
                                    return stock.Data.Get<StockInfo>().InstrumentType == (InstrumentType)category.Value;
                                });
                        }
                    }
                    else
                    {
                        // With a nonzero exchange, each type test is paired with an exchange
                        // match. Exchange-2 A-shares also take 中小企业板块 and 创业板, and exchange-1
                        // indexes also take 中证指数.
                        if (category.Exchange == 2 && (InstrumentType)category.Value == InstrumentType.A股)
                        {
                            stockList = StockDA.GetStockList(
                                stock =>
                                {
                                    if (null == stock.Data) return false;
                                    return stock.Data.Get<StockInfo>().InstrumentType == (InstrumentType)category.Value && (int)stock.StockCode.Exchange == category.Exchange
                                        || (stock.Data.Get<StockInfo>().InstrumentType == InstrumentType.中小企业板块 && (int)stock.StockCode.Exchange == category.Exchange)
                                        || (stock.Data.Get<StockInfo>().InstrumentType == InstrumentType.创业板 && (int)stock.StockCode.Exchange == category.Exchange);
                                });
                        }
                        else if (category.Exchange == 1 && (InstrumentType)category.Value == InstrumentType.指数)
                        {
                            // When the list is ordered by code, a ￬ arrow left on the 涨跌幅 header
                            // is removed by setting its label back to the column name.
                            if (this.sortField == MarketDataField.代码)
                            {
                                JDataGridColumn column = Array.Find(this.jdgReport.Columns, g => g.Name == "涨跌幅");
                                if (null != column && column.Label.Contains("￬"))
                                {
                                    column.Label = column.Name;
                                }
                            }
                            stockList = StockDA.GetStockList(
                                stock =>
                                {
                                    if (null == stock.Data) return false;
                                    return stock.Data.Get<StockInfo>().InstrumentType == (InstrumentType)category.Value && (int)stock.StockCode.Exchange == category.Exchange
                                        || (stock.Data.Get<StockInfo>().InstrumentType == InstrumentType.中证指数 && (int)stock.StockCode.Exchange == category.Exchange);
                                });
                        }
                        else
                        {
                            //[#ABB40] 因为期货和IF合约的代码格式不一样，只能默认排序。完善;
                            stockList = StockDA.GetStockList(
                                stock =>
                                {
                                    if (null == stock.Data) return false;
                                    return stock.Data.Get<StockInfo>().InstrumentType == (InstrumentType)category.Value
                                        && (int)stock.StockCode.Exchange == category.Exchange;
                                });
                        }
                    }

                    // The local stockList holds the query result; this.stockList is the field that
                    // Draw, the sorting code and the row moves read.
                    this.stockList.Clear();
                    foreach (StockItem<StockData> stock in stockList)
                    {
                        this.stockList.Add(stock.StockCode);
                    }
                    // In code order, the contract IF1013 is moved to the front of exchange-3 lists
                    // when the query returned it.
                    if (category.Exchange == 3 && sortField == MarketDataField.代码)
                    {
                        StockCode sc = this.stockList.Find(a => a.StockId == "IF1013");
                        if (!sc.IsEmpty)
                        {
                            this.stockList.Remove(sc);
                            this.stockList.Insert(0, sc);
                        }
                    }
                    //[#ABB40] 将特殊的证券代码排序到证券列表的最前面显示，此调整只对上证和指数有效。
                    if (category.Exchange == 1 && (InstrumentType)category.Value == InstrumentType.指数 && sortField == MarketDataField.代码)
                    {
                        // Special codes already in the list are removed first so none appears
                        // twice. Then all seven are inserted at the front in specialSCS order,
                        // including any the query did not return. specialSCS is only filled in
                        // OnLoad, so this branch needs OnLoad to have run.
                        this.stockList.RemoveAll(a => specialSCS.Exists(b => a.Equals(b)));
                        this.stockList.InsertRange(0, specialSCS);
                    }

                    // Placeholder rows carry only the code and the exchange byte; Draw fills the
                    // quote columns for the visible page.
                    foreach (StockCode sc in this.stockList)
                    {
                        DataRowView dr = jdgReport.AddRow(sc.StockId, "代码");
                        dr["交易所"] = (byte)sc.Exchange;
                    }
                    jLabelPoint.Text = this.sortMessage;

                    break;
                // Stock groups always use the A-share column set, whatever the group holds.
                case CategoryType.StockGroup:
                    //板块查询只能翻股票价格， 且相关的记录的排序只能是代码的原先顺序
                    this.sortField = MarketDataField.涨跌幅;

                    jdgReport.Grid.RemoveAll();
                    ReadGridViewColumns(InstrumentType.A股);
                    this.stockList.Clear();

                    // Both tables are loaded from the node database; the title comes from the
                    // group item whose ID is category.Value.
                    StockGroupMapping stockGroupMapping = StockDA.Load<StockGroupMapping>(LocalDBType.NodeDB);
                    StockGroup stockGroup = StockDA.Load<StockGroup>(LocalDBType.NodeDB);
                    QuoteConst.QuoteTitleMessage = stockGroup.FindStockGroupItem(Convert.ToInt32(category.Value)).Name;
                    IList<StockGroupMappingItem> stockListMapping = stockGroupMapping.Items;
                    IList<StockCode> lsc = new List<StockCode>();
                    // A code is added once for each matching ID in its GroupIDs, so a repeated ID
                    // gives a repeated row. The order follows the mapping items.
                    foreach (StockGroupMappingItem gm in stockListMapping)
                    {
                        foreach (int groupID in gm.GroupIDs)
                        {
                            if (groupID == (int)category.Value)
                            {
                                lsc.Add(gm.StockCode);
                            }
                        }
                    }
                    this.stockList.AddRange(lsc);
                    foreach (StockCode sc in this.stockList)
                    {
                        DataRowView dr = jdgReport.AddRow(sc.StockId, "代码");
                        dr["交易所"] = (byte)sc.Exchange;
                    }
                    jLabelPoint.Text = this.sortMessage;
                    break;
                // User lists are ordered by code and use the A-share column set.
                case CategoryType.Define:
                    this.sortField = MarketDataField.代码;
                    this.sortMessage = string.Format("({0} {1}{2}) {3}", "排序:", MarketDataField.代码.ToString(), "￬", "列移动: ←→ 键; 翻页: PageUp PageDown 键");

                    jdgReport.Grid.RemoveAll();
                    ReadGridViewColumns(InstrumentType.A股);
                    // Only the header label changes; the column name stays 涨跌幅, so sorting and
                    // lookups by name still work.
                    int index = columns.FindIndex(c => c.Name == "涨跌幅");
                    if (index != -1)
                    {
                        columns[index].Label = "涨幅%";
                    }
                    this.stockList.Clear();
                    this.stockList.AddRange(UserDefineFactory.GetInstance().GetStockListById((int)category.Value));
                    // List 0 turns on row moving in both this control and the grid.
                    if ((int)category.Value == 0)
                    {
                        this.isDefinePlate = true;
                        this.jdgReport.Grid.IsDefinePlate = true;
                    }
                    foreach (StockCode sc in this.stockList)
                    {
                        DataRowView dr = jdgReport.AddRow(sc.StockId, "代码");
                        dr["交易所"] = (byte)sc.Exchange;
                    }
                    if ((int)category.Value == 0)
                    {
                        QuoteConst.QuoteTitleMessage = "自选股";
                    }
                    else
                    {
                        QuoteConst.QuoteTitleMessage = UserDefineFactory.GetInstance().GetStockGroupName((int)category.Value);
                    }
                    jLabelPoint.Text = this.sortMessage;
                    break;
                // category.Value must hold a List<StockCode>. The as cast gives null for anything
                // else, and List.AddRange then throws ArgumentNullException.
                case CategoryType.Pick:
                    this.price = Price.Stock;
                    this.sortField = MarketDataField.涨跌幅;

                    jdgReport.Grid.RemoveAll();
                    ReadGridViewColumns(InstrumentType.A股);
                    this.stockList.Clear();
                    this.stockList.AddRange(category.Value as List<StockCode>);
                    foreach (StockCode sc in this.stockList)
                    {
                        DataRowView dr = jdgReport.AddRow(sc.StockId, "代码");
                        dr["交易所"] = (byte)sc.Exchange;
                    }
                    jLabelPoint.Text = this.sortMessage;
                    QuoteConst.QuoteTitleMessage = "策略博弈选股";
                    break;
                // Adds no rows, and stockList keeps its previous contents, which the Draw below
                // still reads.
                case CategoryType.All:
                    //全市场排名是外部窗体操作的，不需要添加记录
                    break;
            }
            // Draw fills the first page, then StockDA is handed the full ordered list.
            Draw();
            StockDA.ResetStockCodeList(this.stockList);
            // Centers the title in the space between the top control and the sort label. With the
            // designer sizes (top control right edge 90, width 90; grid 750; label 364) the x
            // position is (90 + 750 - 364 - 90) / 2 = 193.
            jLabelTitleMessage.Location = new Point((topControl.Right +
                this.jdgReport.Width - this.jLabelPoint.Width - topControl.Width) / 2, 3);
            // If the top control reaches past the sort label, the title falls back to the middle
            // of the grid.
            if (topControl.Right > jLabelPoint.Location.X)
            {
                jLabelTitleMessage.Location = new Point(this.jdgReport.Width / 2, 3);
            }
            // For Instrument categories this may replace the title set above; the other categories
            // keep the title set in their own branch.
            ChangeTitleMessage(category);
            this.jLabelTitleMessage.Text = QuoteConst.QuoteTitleMessage + "报价表";
        }

        /// <summary>
        /// The bottom bar is initialised on load, and the shared special-code list is built only by
        /// the first instance that loads.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            this.bottomControl.Init();
            if (null == specialSCS)
            {
                specialSCS = new List<StockCode>();
                // These seven exchange-1 codes are listed in the order they will appear at the top
                // of a code-ordered index list.
                specialSCS.Add(new StockCode(ExchangeType.SSE, "000001"));
                specialSCS.Add(new StockCode(ExchangeType.SSE, "000009"));
                specialSCS.Add(new StockCode(ExchangeType.SSE, "000010"));
                specialSCS.Add(new StockCode(ExchangeType.SSE, "000016"));
                specialSCS.Add(new StockCode(ExchangeType.SSE, "000011"));
                specialSCS.Add(new StockCode(ExchangeType.SSE, "000012"));
                specialSCS.Add(new StockCode(ExchangeType.SSE, "000013"));
            }
        }
        /// <summary>
        /// Copies the style's colours onto the grid, the top control, both labels and the control,
        /// then repaints at once. Draw calls it at its end, so the colours are reapplied on every
        /// redraw.
        /// </summary>
        public void SetStyle()
        {
            this.jdgReport.Grid.Style = style;
            topControl.BackColor = style.BackColor;
            topControl.Init(style);
            topControl.Invalidate();
            jLabelTitleMessage.Font = titleFont;
            jLabelTitleMessage.ForeColor = style.OtherColor;
            jLabelPoint.BackColor = style.BackColor;
            jLabelPoint.ForeColor = style.FlagColor;
            this.BackColor = style.BackColor;
            this.panelTitle.BackColor = style.BackColor;

            this.Refresh();
        }
        /// <summary>
        /// Puts scs back at the first visible position. An offset of 1 or -1 gives index 0;
        /// otherwise |sortOffset| - 1 is used, the same start index Draw uses, so -41 gives 40. A
        /// null or empty list does nothing, and no redraw happens here.
        /// </summary>
        public void RegainInitData(List<StockCode> scs)
        {
            if (scs != null && scs.Count > 0)
            {
                if (sortOffset == -1 || sortOffset == 1)
                {
                    ReplaceStockCodeList(0, scs);
                }
                else if (sortOffset < -1)
                {
                    ReplaceStockCodeList(sortOffset * -1 - 1, scs);
                }
                else if (sortOffset > 1)
                {
                    ReplaceStockCodeList(sortOffset - 1, scs);
                }
            }
        }

        /// <summary>
        /// Looks up the column under the current sortField name, then moves sortField by the same
        /// name-position-plus-one rule as the Sorted handler. Unlike that handler, position 0 is
        /// not mapped to 代码 here. Unless the result is 代码, SortGridFields sorts by the new field's
        /// name, in the direction shown by the arrow on the column found first.
        /// </summary>
        public void ResortInitData()
        {
            // [#ABB40] 添加一键返回品种排序的功能;
            JDataGridColumn column = Array.Find(jdgReport.Columns, 
            g => sortField.ToString() == g.Name);

            string[] names = Enum.GetNames(typeof(MarketDataField));
            int index = Array.IndexOf(names, sortField.ToString());
            if (index != -1)
            {
                this.sortField = (MarketDataField)(index + 1); //[#ABB40] 因添加代码字段而错开；
            }
            else
            {
                this.sortField = MarketDataField.代码;
            }
            // When the result is 代码, neither the order nor the label changes.
            if (this.sortField != MarketDataField.代码) 
            {
                if (column.Label.Contains("￪"))
                {
                    SortGridFields(sortField.ToString(), true);
                }
                if (column.Label.Contains("￬"))
                {
                    SortGridFields(sortField.ToString(), false);
                }
                jLabelPoint.Text = this.sortMessage;
            }
        }

        /// <summary>
        /// Fills quote values only for the rows of the current window of stockList, then refreshes
        /// the grid, the scroll bars and the style. The window starts at the index encoded in
        /// sortOffset and spans at most one page.
        /// </summary>
        public void Draw()
        {
            int pageSize = jdgReport.Grid.RowCount;
            int endIndex = 0, beginIndex = 0;

            // An offset of 1 or -1 means page 1. Any other offset gives |sortOffset| - 1, so 41 or
            // -41 starts at index 40.
            if (this.sortOffset == -1 || this.sortOffset == 1)
            {
                beginIndex = 0;
            }
            else
            {
                beginIndex = Math.Abs(this.sortOffset) - 1;
            }
            // Example with 20 rows per page: 15 codes draw indexes 0 to 14; 150 codes with offset
            // -41 draw indexes 40 to 59.
            if (this.stockList.Count <= pageSize)
            {
                //如果待显示的股票总数不大于目标显示页的记录总数
                endIndex = this.stockList.Count;
            }
            else if (this.stockList.Count >= (beginIndex + pageSize))
            {
                //如果目标显示页的记录总数未超出待显示的股票总数
                endIndex = (beginIndex + pageSize);
            }
            else if (this.stockList.Count < (beginIndex + pageSize))
            {
                //如果目标显示页的记录总数将要超出待显示的股票总数
                endIndex = beginIndex + this.stockList.Count - Math.Abs(this.sortOffset) + 1;
            }
            // Outside user list 0, rows whose code is in list 0 get FLAG 1. Inside list 0 the set
            // is cleared, so every FLAG is 0.
            if (isDefinePlate == false)
            {
                defineSCS = UserDefineFactory.GetInstance().GetStockListById(0);
            }
            else {
                defineSCS.Clear();
            }
            //插入时只能用InsertRow（索引比较）
            for (int i = beginIndex; i < endIndex; i++)
            {
                StockCode sc = this.stockList[i];
                bool flag=defineSCS.Exists(c => c.Equals(sc));
                // Rows are placed by their stockList index, so the grid row matches the code's
                // position in the whole list.
                DataRowView dr = jdgReport.InsertRow(i, sc.StockId, "代码");
                StockData sd = StockDA.Get(sc);
                // Codes with no quote data still get their exchange and flag, but no price
                // columns.
                if (null == sd)
                {
                    dr["交易所"] = (byte)sc.Exchange;
                    dr["FLAG"] = flag == true ? 1 : 0;
                    continue;
                }
                StockInfo info = sd.Get<StockInfo>();
                // && binds tighter than ||, so the exchange-1 (SSE) test applies only to B shares.
                // Warrants, other funds and SSE B shares get 3 decimals; the rest get 2.
                if (info.InstrumentType == InstrumentType.认沽认购权证
                    || info.InstrumentType == InstrumentType.备兑权证
                    || info.InstrumentType == InstrumentType.其它基金
                    || info.InstrumentType == InstrumentType.B股 && sc.Exchange == ExchangeType.SSE)
                {
                    jdgReport.Grid.CellDecimal = 3;
                }
                else
                {
                    jdgReport.Grid.CellDecimal = 2;
                }

                // UpdateRow only runs when the grid returned a row.
                if (null != dr)
                {
                    dr["交易所"] = (byte)sc.Exchange;
                    UpdateRow(dr, sc);
                    dr["FLAG"] = flag == true ? 1 : 0;
                }
            }
            jdgReport.Draw();
            int totalPage = jdgReport.GetPageTotal();
            // Same scroll-bar rules as the ColumnsVisibleChanged handler: at least one page, and
            // the vertical bar is disabled when there is only one.
            this.jvScrollBar.Maximum = totalPage > 0 ? totalPage : 1;
            this.jvScrollBar.Minimum = 1;
            this.jvScrollBar.Value = jdgReport.GetPageIndex();
            this.jvScrollBar.Enabled = this.jvScrollBar.Maximum > 1;
            this.jhScrollBar.Maximum = jdgReport.GetDynamicColumnsCount();
            this.jhScrollBar.Minimum = 0;
            this.jhScrollBar.Value = this.jdgReport.GetHiddenColumnsCount();
            SetStyle();
        }

        /// <summary>
        /// Builds the code from the grid's current 交易所 and 代码 values; the exchange is stored as a
        /// byte and cast back to ExchangeType.
        /// </summary>
        public StockCode GetCurrentSecurityID()
        {
            return new StockCode(
                (ExchangeType)Convert.ToByte(this.jdgReport.GetValue("交易所")),
                this.jdgReport.GetValue("代码") as string);
        }
        /// <summary>
        /// Pairs the 代码 and 交易所 values by position and skips rows whose exchange cell is DBNull,
        /// such as rows that were never filled.
        /// </summary>
        public List<StockCode> GetSecurityIDs()
        {
            List<object> instrumentIDs = this.jdgReport.GetValues("代码");
            List<object> exchangeTypes = this.jdgReport.GetValues("交易所");
            List<StockCode> scs = new List<StockCode>();
            for (int i = 0; i < instrumentIDs.Count; i++)
            {
                if (DBNull.Value != exchangeTypes[i])
                {
                    scs.Add(new StockCode((ExchangeType)Convert.ToByte(exchangeTypes[i]),
                    instrumentIDs[i] as string));
                }
            }
            return scs;
        }
        public void SetRowHighLight(int x, int y)
        {
            this.jdgReport.SetRowHighLight(x, y);
        }
        /// <summary>
        /// The page changes only when the drag ends, not on each intermediate scroll event.
        /// </summary>
        private void jvScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            if (e.Type == ScrollEventType.EndScroll)
            {
                this.jdgReport.SetPageIndex(e.NewValue);
            }
        }

        /// <summary>
        /// Each horizontal scroll event hides that many leading dynamic columns.
        /// </summary>
        private void jhScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            this.jdgReport.HiddenColumns(e.NewValue);
        }

        /// <summary>
        /// 更新一个报价表的某一行报价
        /// </summary>
        /// <param name="r">返回包含具体行情的DataRowView</param>
        /// <param name="sc">股票代码</param>
        private void UpdateRow(DataRowView r, StockCode sc)
        {
            // Fills the row through the builder that matches price; a price value with no case
            // here leaves the row as it was.
            switch (price)
            {
                case Price.Stock:
                    CalculateColumnsValue.GetJStockRow(sc, r);
                    break;
                case Price.Index:
                    CalculateColumnsValue.GetJIndexRow(sc, r);
                    break;
                case Price.Fund:
                    CalculateColumnsValue.GetJFundRow(sc, r);
                    break;
                case Price.Bond:
                    CalculateColumnsValue.GetJBondRow(sc, r);
                    break;
                case Price.Warrant:
                    CalculateColumnsValue.GetJWarrantRow(sc, r);
                    break;
                case Price.Future:
                    CalculateColumnsValue.GetJFutureRow(sc, r);
                    break;
            }
        }

        #region 增维时替换相应的代码区间
        /// <summary>
        /// Does nothing unless offset is inside the list. Codes already present are removed before
        /// insertion so none appears twice. Example: 100 codes, offset 40, 20 new codes of which 5
        /// sat at indexes 10 to 14 leaves 95 codes with the 20 inserted from index 40. StockDA then
        /// receives the new order.
        /// </summary>
        private void ReplaceStockCodeList(int offset,List<StockCode> scs) {
            if (offset < stockList.Count) {
                stockList.RemoveAll(sc => scs.Exists(s => s.Equals(sc)));
                stockList.InsertRange(offset, scs);

                StockDA.ResetStockCodeList(stockList);
            }
        }
        #endregion

        /// <summary>
        /// [#ABB40]
        /// 读取列数据
        /// </summary>
        private void ReadGridViewColumns(InstrumentType it)
        {
            // The top control is shown by default. Index and futures types hide it and force the
            // Market group, so the Finance columns cannot stay selected for them.
            this.topControl.Visible = true;
            switch (it)
            {
                case InstrumentType.A股:
                case InstrumentType.B股:
                case InstrumentType.中小企业板块:
                case InstrumentType.创业板:
                    this.price = Price.Stock;
                    break;
                case InstrumentType.其它基金:
                    this.price = Price.Fund;
                    break;
                case InstrumentType.指数:
                case InstrumentType.中证指数:
                    this.price = Price.Index;
                    topControl.Visible = false;
                    priceGroup = PriceGroup.Market;
                    topControl.SetCurrentItem(0);
                    break;
                case InstrumentType.认沽认购权证:
                case InstrumentType.备兑权证:
                    this.price = Price.Warrant;
                    break;
                case InstrumentType.国债:
                case InstrumentType.企业债:
                case InstrumentType.可转换债券:
                case InstrumentType.回购:
                case InstrumentType.附息式国债:
                    this.price = Price.Bond;
                    break;
                case InstrumentType.金融期货:
                    this.price = Price.Future;
                    topControl.Visible = false;
                    priceGroup = PriceGroup.Market;
                    topControl.SetCurrentItem(0);
                    break;
                // The remaining bond types leave price as the previous call set it, so the
                // previous column set is loaded again.
                case InstrumentType.可交换债:
                    break;
                case InstrumentType.本金支付安排:
                    break;
                case InstrumentType.利息支付安排:
                    break;
                case InstrumentType.本息平摊式债券:
                    break;
                case InstrumentType.零息债券:
                    break;
                case InstrumentType.浮动利率债券:
                    break;
                case InstrumentType.实物支付债券:
                    break;
                case InstrumentType.可交换可转换债券:
                    break;
            }
            // The column list is reloaded for the new price, discarding any in-memory edits that
            // were not serialized.
            columns = ColumnManager.Load(price);
            BindVisibleColumns();
        }
        /// <summary>
        /// [#ABB40]
        /// 绑定需要显示的列
        /// </summary>
        private void BindVisibleColumns()
        {
            // Columns in the current group are shown and unfrozen, columns in other groups are
            // hidden and frozen, and columns marked All keep their current state. Deleted columns,
            // marked None, always end up hidden.
            if (null != columns)
            {
                foreach (JDataGridColumn dc in columns.FindAll(dc => dc.PG == priceGroup))
                {
                    dc.Visible = true; dc.Frozen = false;
                }
                foreach (JDataGridColumn dc in columns.FindAll(dc => dc.PG != priceGroup && dc.PG != PriceGroup.All))
                {
                    dc.Visible = false; dc.Frozen = true;
                }
                // The grid receives the whole list, hidden columns included, in list order.
                jdgReport.Columns = columns.ToArray();
            }
        }

        /// <summary>
        /// 修改题目信息
        /// </summary>
        /// <param name="category"></param>
        private void ChangeTitleMessage(Category category)
        {
            // Bottom item 0 is the fallback; only the cases below that choose an item change it.
            bottomControl.SetCurrentItem(0);
            switch (category.Type)
            {
                case CategoryType.Instrument:
                    switch ((InstrumentType)category.Value)
                    {
                        // Exchange 2 and exchange 1 get their own titles. Any other exchange gets
                        // the combined title, and for A shares, B shares and funds also selects
                        // bottom items 1, 4 and 5.
                        case InstrumentType.A股:
                            if (category.Exchange == 2)
                            {
                                QuoteConst.QuoteTitleMessage = "深证A股";
                            }
                            else if (category.Exchange == 1)
                            {
                                QuoteConst.QuoteTitleMessage = "上证A股";
                            }
                            else
                            {
                                QuoteConst.QuoteTitleMessage = "沪深A股";
                                bottomControl.SetCurrentItem(1);
                            }
                            break;
                        case InstrumentType.B股:
                            if (category.Exchange == 2)
                            {
                                QuoteConst.QuoteTitleMessage = "深证B股";
                            }
                            else if (category.Exchange == 1)
                            {
                                QuoteConst.QuoteTitleMessage = "上证B股";
                            }
                            else
                            {
                                QuoteConst.QuoteTitleMessage = "沪深B股";
                                bottomControl.SetCurrentItem(4);
                            }
                            break;
                        case InstrumentType.其它基金:
                            if (category.Exchange == 2)
                            {
                                QuoteConst.QuoteTitleMessage = "深证基金";
                            }
                            else if (category.Exchange == 1)
                            {
                                QuoteConst.QuoteTitleMessage = "上证基金";
                            }
                            else
                            {
                                QuoteConst.QuoteTitleMessage = "沪深基金";
                                bottomControl.SetCurrentItem(5);
                            }
                            break;
                        case InstrumentType.认沽认购权证:
                            if (category.Exchange == 2)
                            {
                                QuoteConst.QuoteTitleMessage = "深证权证";
                            }
                            else if (category.Exchange == 1)
                            {
                                QuoteConst.QuoteTitleMessage = "上证权证";
                            }
                            else
                            {
                                QuoteConst.QuoteTitleMessage = "沪深权证";
                            }
                            break;
                        case InstrumentType.国债:
                            if (category.Exchange == 2)
                            {
                                QuoteConst.QuoteTitleMessage = "深证国债";
                            }
                            else if (category.Exchange == 1)
                            {
                                QuoteConst.QuoteTitleMessage = "上证国债";
                            }
                            else
                            {
                                QuoteConst.QuoteTitleMessage = "沪深国债";
                            }
                            break;
                        case InstrumentType.企业债:
                            if (category.Exchange == 2)
                            {
                                QuoteConst.QuoteTitleMessage = "深证企债";
                            }
                            else if (category.Exchange == 1)
                            {
                                QuoteConst.QuoteTitleMessage = "上证企债";
                            }
                            else
                            {
                                QuoteConst.QuoteTitleMessage = "沪深企债";
                            }
                            break;
                        case InstrumentType.可转换债券:
                            if (category.Exchange == 2)
                            {
                                QuoteConst.QuoteTitleMessage = "深证可转债";
                            }
                            else if (category.Exchange == 1)
                            {
                                QuoteConst.QuoteTitleMessage = "上证可转债";
                            }
                            else
                            {
                                QuoteConst.QuoteTitleMessage = "沪深可转债";
                            }
                            break;
                        case InstrumentType.回购:
                            if (category.Exchange == 2)
                            {
                                QuoteConst.QuoteTitleMessage = "深证回购债券";
                            }
                            else if (category.Exchange == 1)
                            {
                                QuoteConst.QuoteTitleMessage = "上证回购债券";
                            }
                            else
                            {
                                QuoteConst.QuoteTitleMessage = "沪深回购债券";
                            }
                            break;
                        case InstrumentType.中小企业板块:
                            QuoteConst.QuoteTitleMessage = "中小企业板块";
                            bottomControl.SetCurrentItem(2);
                            break;
                        case InstrumentType.创业板:
                            QuoteConst.QuoteTitleMessage = "创业板";
                            bottomControl.SetCurrentItem(3);
                            break;
                        case InstrumentType.指数:
                            if (category.Exchange == 2)
                            {
                                QuoteConst.QuoteTitleMessage = "深证指数";
                            }
                            else if (category.Exchange == 1)
                            {
                                QuoteConst.QuoteTitleMessage = "上证指数";
                            }
                            else
                            {
                                QuoteConst.QuoteTitleMessage = "沪深指数";
                            }
                            break;
                        // 中证指数 only sets a title for exchange 1; elsewhere, like the unhandled
                        // types below, the previous title is kept.
                        case InstrumentType.中证指数:
                            if (category.Exchange == 1)
                            {
                                QuoteConst.QuoteTitleMessage = "中证指数";
                            }
                            break;
                        case InstrumentType.金融期货:
                            QuoteConst.QuoteTitleMessage = "股指期货";
                            break;
                        case InstrumentType.备兑权证:
                            break;
                        case InstrumentType.附息式国债:
                            break;
                        case InstrumentType.可交换债:
                            break;
                        case InstrumentType.本金支付安排:
                            break;
                        case InstrumentType.利息支付安排:
                            break;
                        case InstrumentType.本息平摊式债券:
                            break;
                        case InstrumentType.零息债券:
                            break;
                        case InstrumentType.浮动利率债券:
                            break;
                        case InstrumentType.实物支付债券:
                            break;
                        case InstrumentType.可交换可转换债券:
                            break;
                    }
                    break;
                // User list 0 selects bottom item 6, other user lists item 8, and stock groups
                // item 7. Pick lists keep item 0.
                case CategoryType.Define:
                    if (Convert.ToInt32(category.Value) == 0)
                    {
                        bottomControl.SetCurrentItem(6);
                    }
                    else
                    {
                        bottomControl.SetCurrentItem(8);
                    }
                    break;
                case CategoryType.StockGroup:
                    bottomControl.SetCurrentItem(7);
                    break;
                case CategoryType.Pick:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// [#ABB40] 对数据进行重新排序；
        /// </summary>
        private void SortGridFields(string columnName, bool ascending)
        {
            //报价表中数据排序
            List<JGenericRow> jrs = new List<JGenericRow>();
            // Builds one comparable row per code with the builder for the current price, so
            // sorting uses the same values the grid shows.
            switch (price)
            {
                case Price.Stock:
                    foreach (StockCode sc in stockList)
                    {
                        jrs.Add(CalculateColumnsValue.GetJStockRow(sc));
                    }
                    break;
                case Price.Index:
                    foreach (StockCode sc in stockList)
                    {
                        jrs.Add(CalculateColumnsValue.GetJIndexRow(sc));
                    }
                    break;
                case Price.Fund:
                    foreach (StockCode sc in stockList)
                    {
                        jrs.Add(CalculateColumnsValue.GetJFundRow(sc));
                    }
                    break;
                case Price.Bond:
                    foreach (StockCode sc in stockList)
                    {
                        jrs.Add(CalculateColumnsValue.GetJBondRow(sc));
                    }
                    break;
                case Price.Warrant:
                    foreach (StockCode sc in stockList)
                    {
                        jrs.Add(CalculateColumnsValue.GetJWarrantRow(sc));
                    }
                    break;
                case Price.Future:
                    foreach (StockCode sc in stockList)
                    {
                        jrs.Add(CalculateColumnsValue.GetJFutureRow(sc));
                    }
                    break;
            }
            JDataGridColumn column = Array.Find(jdgReport.Columns, c => c.Name == columnName);
            // The comparer works on the column's name and data type. The list is always sorted
            // ascending first, and descending order is that result reversed.
            SortGenericRowCompare comparer = new SortGenericRowCompare(column.Name, column.DataType);
            jrs.Sort(comparer);
            //判断是否将数组倒置
            if (!ascending)
            {
                jrs.Reverse();
            }

            List<StockCode> scs = new List<StockCode>();
            foreach (JGenericRow jg in jrs)
            {
                scs.Add(new StockCode((ExchangeType)jg.SecurityExchange, jg.SecurityId));
            }
            // An empty result leaves stockList as it was. Otherwise StockDA is given the new order
            // and stockList becomes a fresh copy of the order StockDA returns.
            if (scs.Count > 0)
            {
                StockDA.ResetStockCodeList(scs);
                stockList = new List<StockCode>(StockDA.GetOrderStockCodeList());
            }
            //[#ABB40] 将特殊的证券代码排序到证券列表的最前面显示，此调整只对上证和指数有效。
            if (category.Exchange == 1 && (InstrumentType)category.Value == InstrumentType.指数 && sortField == MarketDataField.代码)
            {
                // Applied after sorting, so in code order the special codes stay on top whatever
                // the comparer did.
                this.stockList.RemoveAll(a => specialSCS.Exists(b => a.Equals(b)));
                this.stockList.InsertRange(0, specialSCS);
            }

            // Rows are rebuilt in the new order, and Draw fills the window given by the sortOffset
            // the caller has already set.
            jdgReport.Grid.RemoveAll();
            foreach (StockCode sc in stockList)
            {
                DataRowView dr = jdgReport.AddRow(sc.StockId, "代码");
                dr["交易所"] = (byte)sc.Exchange;
            }
            Draw();
        }
        /// <summary>
        /// index is the clicked column's position in columns, and added or moved columns are
        /// inserted there with the current price group. When editable is false (the first two columns),
        /// only 恢复默认 is offered.
        /// </summary>
        private void PopUp(int x, int y, string name, int index, bool editable)
        {
            //添加右键菜单
            ContextMenuStrip cms = new ContextMenuStrip();

            // Only editable headers get the add and delete entries and the separator.
            if (editable)
            {
                ToolStripMenuItem tsmi_add = new ToolStripMenuItem("添加列");
                cms.Items.Add(tsmi_add);
                ToolStripMenuItem tsmi_market = new ToolStripMenuItem("行情");
                ToolStripMenuItem tsmi_finance = new ToolStripMenuItem("财务");
                tsmi_add.DropDownItems.Add(tsmi_market);
                tsmi_add.DropDownItems.Add(tsmi_finance);

                // Candidates come from the full generated set for the current price, so columns
                // missing from columns can be added.
                foreach (JDataGridColumn g in ColumnManager.GenerateColumns(price).FindAll(j => j.PG == PriceGroup.Market))
                {
                    ToolStripMenuItem tsmi = new ToolStripMenuItem(g.Name);
                    tsmi.Tag = g;
                    tsmi.Click += new EventHandler((object obj, EventArgs arg) =>
                        {
                            ToolStripMenuItem item = obj as ToolStripMenuItem;
                            if (null != item)
                            {
                                // A column already in the list takes the current group and moves
                                // to the clicked position instead of being duplicated.
                                JDataGridColumn column = this.columns.Find(c => c.Name == (item.Tag as JDataGridColumn).Name);
                                if (null != column)
                                {
                                    if (column.PG != this.priceGroup)
                                    {
                                        column.PG = this.priceGroup;
                                    }
                                    this.columns.Remove(column);
                                    this.columns.Insert(index, column);
                                }
                                else
                                {
                                    // A new column takes the current group so BindVisibleColumns
                                    // shows it straight away.
                                    if ((item.Tag as JDataGridColumn).PG != this.priceGroup)
                                    {
                                        (item.Tag as JDataGridColumn).PG = this.priceGroup;
                                    }
                                    this.columns.Insert(index, item.Tag as JDataGridColumn);
                                }

                                // After rebinding and redrawing, the edited list is saved for this
                                // price.
                                this.BindVisibleColumns();
                                this.Draw();
                                ColumnManager.Serializer(price, this.columns);
                            }
                        });
                    tsmi_market.DropDownItems.Add(tsmi);
                }

                foreach (JDataGridColumn g in ColumnManager.GenerateColumns(price).FindAll(j => j.PG == PriceGroup.Finance))
                {
                    ToolStripMenuItem tsmi = new ToolStripMenuItem(g.Name);
                    tsmi.Tag = g;
                    tsmi.Click += new EventHandler((object obj, EventArgs arg) =>
                    {
                        ToolStripMenuItem item = obj as ToolStripMenuItem;
                        if (null != item)
                        {
                            // Same move-or-insert rule as the market entries, for finance columns.
                            JDataGridColumn column = this.columns.Find(c => c.Name == (item.Tag as JDataGridColumn).Name);
                            if (null != column)
                            {
                                if (column.PG != this.priceGroup)
                                {
                                    column.PG = this.priceGroup;
                                }
                                this.columns.Remove(column);
                                this.columns.Insert(index, column);
                            }
                            else
                            {
                                if ((item.Tag as JDataGridColumn).PG != this.priceGroup)
                                {
                                    (item.Tag as JDataGridColumn).PG = this.priceGroup;
                                }
                                this.columns.Insert(index, item.Tag as JDataGridColumn);
                            }

                            this.BindVisibleColumns();
                            this.Draw();
                            ColumnManager.Serializer(price, this.columns);
                        }
                    });

                    tsmi_finance.DropDownItems.Add(tsmi);
                }

                ToolStripMenuItem tsmi_delete = new ToolStripMenuItem("删除列", null, new EventHandler((object sender, EventArgs e) =>
                {
                    // Deleting a column marks it None and moves it to the end, so
                    // BindVisibleColumns hides it while it stays in the saved list.
                    JDataGridColumn column = this.columns.Find(g => g.Name == name);
                    if (null != column)
                    {
                        column.PG = PriceGroup.None;
                        this.columns.Remove(column);
                        this.columns.Add(column);

                        this.BindVisibleColumns();
                        this.Draw();
                        ColumnManager.Serializer(price, this.columns);
                    }
                }));
                cms.Items.Add(tsmi_delete);
                cms.Items.Add("-");
            }
            ToolStripMenuItem tsmi_default = new ToolStripMenuItem("恢复默认", null, new EventHandler((object sender, EventArgs e) =>
            {
                // Restores the default columns for this price and regenerates the list from them;
                // unlike the other menu actions, this one does not call Serializer.
                ColumnManager.UseDefaultGridColumns(price);
                this.columns = ColumnManager.GenerateColumns(price);
                this.BindVisibleColumns();
                this.Draw();
            }));

            cms.Items.Add(tsmi_default);
            // The menu is disposed once it has closed and its click has run.
            cms.Closed += (sender, e) => this.BeginInvoke(new MethodInvoker(cms.Dispose));

            cms.Show(this, x, y);
        }
        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// Every message handled by this control gives the focus back to the grid, so Tab, arrow
        /// and page keys reach the grid's KeyDown handling.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            this.jdgReport.Focus();
        }
        /// <summary>
        /// Disposes the designer's component container when disposing, then the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelTitle = new System.Windows.Forms.Panel();
            this.jLabelTitleMessage = new System.Windows.Forms.Label();
            this.jLabelPoint = new System.Windows.Forms.Label();
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.jhScrollBar = new DevExpress.XtraEditors.HScrollBar();
            this.jvScrollBar = new DevExpress.XtraEditors.VScrollBar();
            this.defaultLookAndFeel = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.components);
            this.jdgReport = new JdgReport();
            this.bottomControl = new BottomControl();
            this.topControl = new TopControl();
            this.panelTitle.SuspendLayout();
            this.pnlBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTitle
            // 
            this.panelTitle.BackColor = System.Drawing.Color.Transparent;
            this.panelTitle.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panelTitle.Controls.Add(this.jLabelTitleMessage);
            this.panelTitle.Controls.Add(this.topControl);
            this.panelTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTitle.Location = new System.Drawing.Point(0, 0);
            this.panelTitle.Margin = new System.Windows.Forms.Padding(0);
            this.panelTitle.Name = "panelTitle";
            this.panelTitle.Size = new System.Drawing.Size(765, 25);
            this.panelTitle.TabIndex = 1;
            // 
            // jLabelTitleMessage
            // 
            this.jLabelTitleMessage.AutoSize = true;
            this.jLabelTitleMessage.BackColor = System.Drawing.Color.Transparent;
            this.jLabelTitleMessage.ForeColor = System.Drawing.Color.Red;
            this.jLabelTitleMessage.Location = new System.Drawing.Point(181, 3);
            this.jLabelTitleMessage.Margin = new System.Windows.Forms.Padding(0);
            this.jLabelTitleMessage.Name = "jLabelTitleMessage";
            this.jLabelTitleMessage.Size = new System.Drawing.Size(0, 12);
            this.jLabelTitleMessage.TabIndex = 1;
            // 
            //  jLabelPoint
            // 
            this.jLabelPoint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.jLabelPoint.BackColor = System.Drawing.Color.Transparent;
            this.jLabelPoint.ForeColor = System.Drawing.Color.Red;
            this.jLabelPoint.Location = new System.Drawing.Point(398, 3);
            this.jLabelPoint.Margin = new System.Windows.Forms.Padding(0);
            this.jLabelPoint.Name = "jLabelPoint";
            this.jLabelPoint.Size = new System.Drawing.Size(364, 12);
            this.jLabelPoint.TabIndex = 1;
            this.jLabelPoint.Text = "(排序: 涨跌幅￬) 列移动: ←→ 键; 翻页: PageUp PageDown 键";
            this.jLabelPoint.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // pnlBottom
            // 
            this.pnlBottom.BackColor = System.Drawing.Color.Transparent;
            this.pnlBottom.Controls.Add(this.bottomControl);
            this.pnlBottom.Controls.Add(this.jhScrollBar);
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Location = new System.Drawing.Point(0, 532);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(750, 20);
            this.pnlBottom.TabIndex = 3;
            // 
            // jhScrollBar
            // 
            this.jhScrollBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.jhScrollBar.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.jhScrollBar.LargeChange = 1;
            this.jhScrollBar.Location = new System.Drawing.Point(397, 4);
            this.jhScrollBar.Maximum = 1;
            this.jhScrollBar.Minimum = 1;
            this.jhScrollBar.Name = "jhScrollBar";
            this.jhScrollBar.Size = new System.Drawing.Size(353, 18);
            this.jhScrollBar.TabIndex = 5;
            this.jhScrollBar.Value = 1;
            this.jhScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.jhScrollBar_Scroll);
            // 
            // jvScrollBar
            // 
            this.jvScrollBar.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.jvScrollBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.jvScrollBar.LargeChange = 1;
            this.jvScrollBar.Location = new System.Drawing.Point(750, 25);
            this.jvScrollBar.Maximum = 1;
            this.jvScrollBar.Minimum = 1;
            this.jvScrollBar.Name = "jvScrollBar";
            this.jvScrollBar.Size = new System.Drawing.Size(15, 527);
            this.jvScrollBar.TabIndex = 4;
            this.jvScrollBar.Value = 1;
            this.jvScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.jvScrollBar_Scroll);
            // 
            // defaultLookAndFeel
            // 
            this.defaultLookAndFeel.LookAndFeel.SkinName = "Black";
            // 
            // jdgReport
            // 
            this.jdgReport.BackColor = System.Drawing.Color.Transparent;
            this.jdgReport.Columns = new JDataGridColumn[0];
            this.jdgReport.Dock = System.Windows.Forms.DockStyle.Fill;
            this.jdgReport.Line = false;
            this.jdgReport.Location = new System.Drawing.Point(0, 25);
            this.jdgReport.Name = "jdgReport";
            this.jdgReport.Size = new System.Drawing.Size(750, 507);
            this.jdgReport.TabIndex = 0;
            // 
            // bottomControl
            // 
            this.bottomControl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.bottomControl.BackColor = System.Drawing.Color.Transparent;
            this.bottomControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.bottomControl.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bottomControl.Location = new System.Drawing.Point(0, 4);
            this.bottomControl.Margin = new System.Windows.Forms.Padding(0);
            this.bottomControl.Name = "bottomControl";
            this.bottomControl.Size = new System.Drawing.Size(394, 18);
            this.bottomControl.Style = null;
            this.bottomControl.TabIndex = 2;
            // 
            // topControl
            // 
            this.topControl.BackColor = System.Drawing.Color.Transparent;
            this.topControl.ForeColor = System.Drawing.SystemColors.ControlText;
            this.topControl.Location = new System.Drawing.Point(0, 2);
            this.topControl.Margin = new System.Windows.Forms.Padding(0);
            this.topControl.Name = "topControl";
            this.topControl.Size = new System.Drawing.Size(90, 20);
            this.topControl.TabIndex = 0;
            // 
            // JMarketReport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.jdgReport);
            this.Controls.Add(this.jLabelPoint);
            this.Controls.Add(this.pnlBottom);
            this.Controls.Add(this.jvScrollBar);
            this.Controls.Add(this.panelTitle);
            this.Name = "JMarketReport";
            this.Size = new System.Drawing.Size(765, 552);
            this.panelTitle.ResumeLayout(false);
            this.panelTitle.PerformLayout();
            this.pnlBottom.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

    }
}
