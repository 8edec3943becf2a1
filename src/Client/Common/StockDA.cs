/*
 * Loads the local security list from Data/NodeDB/Stock.csv on first use and answers lookups by
 * code from it. It also reads other XML tables from the data folder on demand and keeps a
 * process-wide ordered list of codes. Stocks fills the list and the code dictionary together, and
 * both stay cached for the life of the process. Get and GetStockList both trigger that first load.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using BRITEZA.RENRILIN.Entity;

namespace BRITEZA.RENRILIN.Client.Common
{
    /// <summary>
    /// 本地节点库（Data/NodeDB）：证券列表和它们的数据，以及按显示顺序保存的证券代码。
    /// </summary>
    public static class StockDA
    {
        public static readonly string DataPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data");

        private static List<StockItem<StockData>> stocks = null;
        private static Dictionary<StockCode, StockData> stockData = null;
        private static List<StockCode> orderStockCodeList = new List<StockCode>();

        public static IEnumerable<StockItem<StockData>> GetStockList(Predicate<StockItem<StockData>> filter)
        {
            // FindAll returns a new list, so changes to the result do not touch the cached list.
            return Stocks().FindAll(filter);
        }

        public static StockData Get(StockCode sc)
        {
            // Called only for its side effect of making sure stockData is loaded.
            Stocks();
            StockData sd;
            return stockData.TryGetValue(sc, out sd) ? sd : null;
        }

        public static T Load<T>(LocalDBType db)
        {
            // Example: Load<StockGroup>(LocalDBType.NodeDB) reads Data/NodeDB/StockGroup.xml. The
            // result is not cached, so each call reads the file again.
            string path = Path.Combine(Path.Combine(DataPath, db.ToString()), typeof(T).Name + ".xml");
            using (Stream stream = File.OpenRead(path))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }

        public static void ResetStockCodeList(List<StockCode> scs)
        {
            // Stores a copy, whereas GetOrderStockCodeList hands out the stored list itself.
            orderStockCodeList = new List<StockCode>(scs);
        }

        public static List<StockCode> GetOrderStockCodeList()
        {
            return orderStockCodeList;
        }

        /// <summary>
        /// 读取 Stock.csv：首行为字段名（交易所, 代码, 名称, 类型, 其后为原始数值），空单元格为缺少的值。
        /// </summary>
        private static List<StockItem<StockData>> Stocks()
        {
            if (null == stocks)
            {
                stocks = new List<StockItem<StockData>>();
                stockData = new Dictionary<StockCode, StockData>();
                string[] lines = File.ReadAllLines(Path.Combine(Path.Combine(DataPath, "NodeDB"), "Stock.csv"), Encoding.UTF8);
                string[] fields = lines[0].Split(',');
                for (int i = 1; i < lines.Length; i++)
                {
                    string[] cells = lines[i].Split(',');
                    // Column 0 holds the exchange as a byte number and column 1 holds the code.
                    StockCode sc = new StockCode((ExchangeType)byte.Parse(cells[0]), cells[1]);
                    StockInfo info = new StockInfo();
                    info.Name = cells[2];
                    info.InstrumentType = (InstrumentType)Enum.Parse(typeof(InstrumentType), cells[3]);
                    Dictionary<string, double?> values = new Dictionary<string, double?>();
                    for (int j = 4; j < fields.Length; j++)
                    {
                        // Invariant culture means a dot is the decimal separator whatever the
                        // system locale. An empty cell becomes null, which CalculateColumnsValue
                        // treats as missing.
                        values[fields[j]] = string.IsNullOrEmpty(cells[j]) ? (double?)null : double.Parse(cells[j], CultureInfo.InvariantCulture);
                    }
                    StockData sd = new StockData(info, values);
                    stocks.Add(new StockItem<StockData>(sc, sd));
                    // A repeated code appears twice in the list, but the dictionary keeps the
                    // later row.
                    stockData[sc] = sd;
                }
            }
            return stocks;
        }
    }
}
