// Stand-in for DevExpress's look-and-feel settings (commercial, not served here): the skin name only.
namespace DevExpress.LookAndFeel
{
    public class LookAndFeel
    {
        public string SkinName { get; set; }
    }
}
