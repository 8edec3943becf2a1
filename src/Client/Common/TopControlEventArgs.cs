/*
 * Carries the PriceGroup of the TopControl cell just clicked; it is set once, in the constructor.
 */
using System;
using BRITEZA.RENRILIN.Entity;

namespace BRITEZA.RENRILIN.Client.Common
{
    public class TopControlEventArgs : EventArgs
    {
        public TopControlEventArgs(PriceGroup priceGroup)
        {
            this.PriceGroup = priceGroup;
        }

        /// <summary>
        /// 被选中的列组。
        /// </summary>
        public PriceGroup PriceGroup { get; private set; }
    }
}
