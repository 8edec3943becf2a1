// Stand-in for the stock-trading client that loads the add-in: one form with the quote table,
// its three injected properties, and a console line for each event it raises.
using System;
using System.Windows.Forms;
using BRITEZA.RENRILIN.AddIns;
using BRITEZA.RENRILIN.Entity;

namespace Host
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Form form = new Form();
            form.Text = "报价表";
            form.Size = new System.Drawing.Size(800, 600);
            JMarketReport report = new JMarketReport();
            report.Dock = DockStyle.Fill;
            form.Controls.Add(report);
            report.AddInContainer = new HostAddInContainer();
            report.StockQuote = new HostStockQuote();
            report.Style = new Style();
            form.Shown += (sender, e) => report.InitData(new Category(CategoryType.Instrument, InstrumentType.A股, 0));
            report.OnBottomControlClick += (sender, e) => report.InitData(e.Category);
            report.Request += (sender, e) => Console.WriteLine("Request SortField={0} SortOffset={1}", report.SortField, report.SortOffset);
            report.Selected += (sender, e) => Console.WriteLine("Selected {0}", Describe(report.GetCurrentSecurityID()));
            report.DCSelected += (sender, e) => Console.WriteLine("DCSelected {0}", Describe(report.GetCurrentSecurityID()));
            report.OnRightButtonClick += (sender, e) => Console.WriteLine("OnRightButtonClick {0},{1}", e.X, e.Y);
            Application.Run(form);
        }

        private static string Describe(StockCode sc)
        {
            return sc.Exchange + " " + sc.StockId;
        }
    }
}
