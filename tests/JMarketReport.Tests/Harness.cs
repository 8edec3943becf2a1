using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BRITEZA.RENRILIN.AddIns;
using BRITEZA.RENRILIN.Client.Common;
using BRITEZA.RENRILIN.Entity;
using Host;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace JMarketReport.Tests
{
    /// <summary>
    /// The quote table in a form, joined as the stand-in host joins it, with its events logged.
    /// </summary>
    internal sealed class Harness : IDisposable
    {
        public readonly Form Form = new Form();
        public readonly BRITEZA.RENRILIN.AddIns.JMarketReport Report = new BRITEZA.RENRILIN.AddIns.JMarketReport();
        public readonly JdgReport Grid;
        public readonly List<string> Log = new List<string>();

        public Harness(Category category)
        {
            this.Form.Size = new Size(800, 600);
            this.Report.Dock = DockStyle.Fill;
            this.Form.Controls.Add(this.Report);
            this.Report.AddInContainer = new HostAddInContainer();
            this.Report.StockQuote = new HostStockQuote();
            this.Report.Style = new Style();
            this.Form.Show();
            this.Report.InitData(category);
            this.Report.OnBottomControlClick += (sender, e) => this.Report.InitData(e.Category);
            this.Report.Request += (sender, e) => this.Log.Add("Request " + this.Report.SortField + " " + this.Report.SortOffset);
            this.Report.Selected += (sender, e) => this.Log.Add("Selected " + this.Report.GetCurrentSecurityID().StockId);
            this.Report.DCSelected += (sender, e) => this.Log.Add("DCSelected " + this.Report.GetCurrentSecurityID().StockId);
            this.Report.OnRightButtonClick += (sender, e) => this.Log.Add("OnRightButtonClick");
            this.Grid = this.Report.Controls.OfType<JdgReport>().Single();
        }

        public static Harness OpenShares()
        {
            return new Harness(new Category(CategoryType.Instrument, InstrumentType.A股, 0));
        }

        public string Title
        {
            get { return this.Report.Controls.Find("jLabelTitleMessage", true)[0].Text; }
        }

        public string Hint
        {
            get { return this.Report.Controls.Find("jLabelPoint", true)[0].Text; }
        }

        public List<string> Codes()
        {
            return this.Grid.GetValues("代码").ConvertAll(v => (string)v);
        }

        /// <summary>
        /// The name of the column shown in the given slot (columns are 90 wide, rows 20 high).
        /// </summary>
        public string ColumnAt(int slot)
        {
            return this.Grid.Grid.Columns[slot * 90 + 45, 5].Name;
        }

        public List<object> Values(string column)
        {
            return this.Grid.GetValues(column);
        }

        /// <summary>
        /// Calls a control's protected On… method, as the window system does for input.
        /// </summary>
        public static void Raise(Control control, string method, EventArgs e)
        {
            control.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
        }

        public void Key(Keys key)
        {
            Raise(this.Grid, "OnKeyDown", new KeyEventArgs(key));
        }

        /// <summary>
        /// A click on the header (row -1) or on a row of the page, in the given column slot.
        /// </summary>
        public void Click(MouseButtons button, int slot, int row, int clicks = 1)
        {
            MouseEventArgs e = new MouseEventArgs(button, clicks, slot * 90 + 45, (row + 1) * 20 + 10, 0);
            Raise(this.Grid, 2 == clicks ? "OnMouseDoubleClick" : "OnMouseClick", e);
        }

        /// <summary>
        /// The context menu that the last click opened (Mono keeps every tool strip in a list).
        /// </summary>
        public static ContextMenuStrip OpenMenu()
        {
            List<WeakReference> strips = (List<WeakReference>)typeof(ToolStripManager)
                .GetField("toolstrips", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            return strips.Select(w => w.Target).OfType<ContextMenuStrip>().Last(m => m.Visible);
        }

        public void Dispose()
        {
            this.Form.Dispose();
        }
    }
}
