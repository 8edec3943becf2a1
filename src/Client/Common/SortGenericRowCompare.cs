/*
 * Orders JGenericRow values by the named column when sorting quote rows. The data type decides
 * between ordinal text comparison and numeric comparison.
 */
using System;
using System.Collections.Generic;
using BRITEZA.RENRILIN.Entity;

namespace BRITEZA.RENRILIN.Client.Common
{
    /// <summary>
    /// 按一个字段升序比较两行：空值在前，文字列按文字比较，其余按数值比较。
    /// </summary>
    public class SortGenericRowCompare : IComparer<JGenericRow>
    {
        private readonly string name;
        private readonly Type dataType;

        public SortGenericRowCompare(string name, Type dataType)
        {
            this.name = name;
            this.dataType = dataType;
        }

        public int Compare(JGenericRow x, JGenericRow y)
        {
            object a = x[this.name];
            object b = y[this.name];
            if (null == a || null == b)
            {
                // Nulls sort first: a null against a value gives -1, the reverse gives 1, and two
                // nulls give 0.
                return (null == a ? 0 : 1) - (null == b ? 0 : 1);
            }
            if (typeof(string) == this.dataType)
            {
                // Ordinal comparison goes by character code, not by culture rules.
                return string.CompareOrdinal(Convert.ToString(a), Convert.ToString(b));
            }
            return Convert.ToDouble(a).CompareTo(Convert.ToDouble(b));
        }
    }
}
