using System;
using BRITEZA.RENRILIN.Entity;

namespace BRITEZA.RENRILIN.Client.Common
{
    public class TopControlEventArgs : EventArgs
    {
        public TopControlEventArgs(PriceGroup c)
        {
            this.C = c;
        }

        /// <summary>
        /// 被选中的列组。
        /// </summary>
        public PriceGroup C { get; private set; }
    }
}
