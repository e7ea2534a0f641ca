// Stand-in for the trading platform's API: two colours edited together (e.g. a cell's text and background), each with
// its caption.
using System.Drawing;

namespace TradingPlatform.BusinessLayer
{
    public partial class PairColor
    {
        public PairColor(Color color1, Color color2, string text1, string text2)
        {
            this.Color1 = color1;
            this.Color2 = color2;
            this.Text1 = text1;
            this.Text2 = text2;
        }

        public Color Color1 { get; set; }
        public Color Color2 { get; set; }
        public string Text1 { get; set; }
        public string Text2 { get; set; }
    }
}
