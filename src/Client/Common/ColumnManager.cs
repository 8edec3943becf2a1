/*
 * Produces the column list for a quote table of a given Price kind and persists a user's column
 * order and groups for it. GenerateColumns builds the defaults from MarketDataField in declaration
 * order. Load starts from those defaults and reorders them by the saved file, and Serializer
 * writes the file that Load reads. Only name and group are saved; Visible, Frozen and Label come
 * from the defaults each time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BRITEZA.RENRILIN.Entity;

namespace BRITEZA.RENRILIN.Client.Common
{
    /// <summary>
    /// 各列集的默认列和用户保存的列布局（Data/&lt;Price&gt;Columns.txt，每行“列名 制表符 组”）。
    /// </summary>
    public static class ColumnManager
    {
        public static List<JDataGridColumn> GenerateColumns(Price price)
        {
            List<JDataGridColumn> columns = new List<JDataGridColumn>();
            foreach (MarketDataField field in Enum.GetValues(typeof(MarketDataField)))
            {
                // 代码、名称始终显示；指数和期货没有财务列。
                PriceGroup pg = field <= MarketDataField.名称 ? PriceGroup.All
                    : field < MarketDataField.总股本 ? PriceGroup.Market : PriceGroup.Finance;
                if (PriceGroup.Finance == pg && (Price.Index == price || Price.Future == price))
                {
                    continue;
                }
                // 代码 and 名称 hold text, the four volume and share-count fields hold whole numbers,
                // and every other field is double. JdgReport uses these types as the DataTable
                // column types.
                Type dataType = typeof(double);
                if (field <= MarketDataField.名称)
                {
                    dataType = typeof(string);
                }
                else if (field == MarketDataField.总量 || field == MarketDataField.总金额
                    || field == MarketDataField.总股本 || field == MarketDataField.流通股本)
                {
                    dataType = typeof(long);
                }
                columns.Add(new JDataGridColumn(field.ToString(), dataType, pg));
            }
            // The default table starts marked as sorted descending on 涨跌幅.
            columns.Find(c => MarketDataField.涨跌幅.ToString() == c.Name).Label = "涨跌幅￬";
            return columns;
        }

        public static List<JDataGridColumn> Load(Price price)
        {
            List<JDataGridColumn> columns = GenerateColumns(price);
            if (!File.Exists(GetPath(price)))
            {
                return columns;
            }
            // Each saved line moves its column into loaded, in file order and with the saved
            // group. Names that no longer exist are skipped. A repeated name finds nothing the
            // second time because its column was already removed. Defaults absent from the file
            // are appended in default order. For example, a file listing only 换手率 and 现价 yields
            // those two first, then every other default column.
            List<JDataGridColumn> loaded = new List<JDataGridColumn>();
            foreach (string line in File.ReadAllLines(GetPath(price)))
            {
                string[] parts = line.Split('\t');
                JDataGridColumn column = columns.Find(c => parts[0] == c.Name);
                if (null != column)
                {
                    column.PG = (PriceGroup)Enum.Parse(typeof(PriceGroup), parts[1]);
                    columns.Remove(column);
                    loaded.Add(column);
                }
            }
            loaded.AddRange(columns);
            return loaded;
        }

        public static void Serializer(Price price, List<JDataGridColumn> columns)
        {
            List<string> lines = new List<string>();
            foreach (JDataGridColumn column in columns)
            {
                lines.Add(column.Name + "\t" + column.PG);
            }
            File.WriteAllLines(GetPath(price), lines.ToArray());
        }

        /// <summary>
        /// Removing the file makes the next Load return the generated defaults.
        /// </summary>
        public static void UseDefaultGridColumns(Price price)
        {
            File.Delete(GetPath(price));
        }

        private static string GetPath(Price price)
        {
            // For example, Price.Index maps to Data/IndexColumns.txt.
            return Path.Combine(StockDA.DataPath, price + "Columns.txt");
        }
    }
}
