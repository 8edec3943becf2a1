/*
 * Holds the current quote table title as shared, writable static state.
 */
namespace BRITEZA.RENRILIN.Client.Common
{
    public static class QuoteConst
    {
        /// <summary>
        /// 当前报价表的标题（不含“报价表”）。
        /// </summary>
        public static string QuoteTitleMessage = string.Empty;
    }
}
