/*
 * Carries two integers whose meaning depends on the event: either the new page and the page total,
 * or the source and target page positions of a dragged row.
 */
using System;

namespace BRITEZA.RENRILIN.Client.Common
{
    /// <summary>
    /// 翻页时为新的页号和总页数；移动行时为行在页内的原位置和目标位置。
    /// </summary>
    public class PagiNationEventArgs : EventArgs
    {
        public PagiNationEventArgs(int pageIndex, int pageTotal)
        {
            this.PageIndex = pageIndex;
            this.PageTotal = pageTotal;
        }

        public int PageIndex { get; private set; }

        public int PageTotal { get; private set; }
    }
}
