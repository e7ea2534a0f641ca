// Stand-in for the trading platform's API: a cluster colouring level (the value of a colouring level setting): whether it
// is on, its value, and its two colours with their captions (text and background, or sell and buy).
using System.Drawing;

namespace TradingPlatform.BusinessLayer
{
    public partial class ClusterCustomColoringLevel
    {
        public bool IsChecked { get; set; }

        public double Value { get; set; }

        public Color LeftColor { get; set; }

        public Color RightColor { get; set; }

        public string LeftColorLabel { get; set; }

        public string RightColorLabel { get; set; }

        /// <summary>Takes another level's state and colours (a level edited in the settings).</summary>
        public void UpdateLevel(ClusterCustomColoringLevel level)
        {
            if (level == null)
                return;
            this.IsChecked = level.IsChecked;
            this.Value = level.Value;
            this.LeftColor = level.LeftColor;
            this.RightColor = level.RightColor;
        }
    }
}
