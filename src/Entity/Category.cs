/*
 * Fixed once built: Type tells which kind of object Value holds, so readers must cast Value to
 * match it; Exchange takes ExchangeType numbers, or 0 for both.
 */
namespace BRITEZA.RENRILIN.Entity
{
    /// <summary>
    /// 报价表要显示的内容：Value 为 InstrumentType（Instrument）、板块编号（StockGroup、Define）
    /// 或 List&lt;StockCode&gt;（Pick）；Exchange 0 为沪深两市。
    /// </summary>
    public class Category
    {
        public Category(CategoryType type, object value, int exchange)
        {
            this.Type = type;
            this.Value = value;
            this.Exchange = exchange;
        }

        public CategoryType Type { get; private set; }

        public object Value { get; private set; }

        public int Exchange { get; private set; }
    }
}
