// Stand-in for DevExpress's skin component (commercial, not served here): it keeps the skin name
// and paints nothing.
using System.ComponentModel;

namespace DevExpress.LookAndFeel
{
    public class DefaultLookAndFeel : Component
    {
        private readonly LookAndFeel lookAndFeel = new LookAndFeel();

        public DefaultLookAndFeel(IContainer container)
        {
            container.Add(this);
        }

        public LookAndFeel LookAndFeel
        {
            get { return this.lookAndFeel; }
        }
    }
}
