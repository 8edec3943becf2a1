/*
 * Color scheme that a new instance fills with dark defaults: black background, silver text,
 * UpColor and FlagColor red, DownColor lime. TopControl draws labels in ForeColor and the current
 * cell in FlagColor; callers change the colors through the setters.
 */
using System.Drawing;

namespace BRITEZA.RENRILIN.Entity
{
    /// <summary>
    /// 报价表的配色。
    /// </summary>
    public class Style
    {
        public Style()
        {
            this.BackColor = Color.Black;
            this.ForeColor = Color.Silver;
            this.OtherColor = Color.Yellow;
            this.FlagColor = Color.Red;
            this.UpColor = Color.Red;
            this.DownColor = Color.Lime;
            this.SelectColor = Color.FromArgb(64, 64, 96);
            this.LineColor = Color.FromArgb(64, 0, 0);
        }

        public Color BackColor { get; set; }

        public Color ForeColor { get; set; }

        public Color OtherColor { get; set; }

        public Color FlagColor { get; set; }

        public Color UpColor { get; set; }

        public Color DownColor { get; set; }

        public Color SelectColor { get; set; }

        public Color LineColor { get; set; }
    }
}
