/*
 * Carries the name of the column whose header was clicked to request sorting.
 */
using System;

namespace BRITEZA.RENRILIN.Client.Common
{
    public class SortedEventArgs : EventArgs
    {
        public SortedEventArgs(string name)
        {
            this.Name = name;
        }

        /// <summary>
        /// 被点击的列名。
        /// </summary>
        public string Name { get; private set; }
    }
}
