// Stand-in for DevExpress's horizontal scroll bar (a commercial control no registry here serves):
// the WinForms scroll bar under the name the add-in uses.
namespace DevExpress.XtraEditors
{
    public class HScrollBar : System.Windows.Forms.HScrollBar
    {
    }
}
