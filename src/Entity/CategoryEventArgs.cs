/*
 * Carries a Category to handlers; the host reloads the report with it.
 */
using System;

namespace BRITEZA.RENRILIN.Entity
{
    public class CategoryEventArgs : EventArgs
    {
        public CategoryEventArgs(Category category)
        {
            this.Category = category;
        }

        public Category Category { get; private set; }
    }
}
