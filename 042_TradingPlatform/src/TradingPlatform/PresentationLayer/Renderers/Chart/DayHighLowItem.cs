/*
 * Holds one high/low chart label's horizontal borders, text and anchor Y, and computes its
 * vertical span. Labels of High, PrevClose and PrevHigh type sit above the anchor and Low and
 * PrevLow labels sit below it, separated from it by deltaY.
 */
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    // An object that keeps track of one item and its boundaries.
    public class DayHighLowItem
    {
        public HighLowType Type;
        public int LeftBorder;
        public int RightBorder;
        public string Text;
        public int Y;
        /// <summary>
        /// Gap in pixels between the anchor Y and the label's nearer edge.
        /// </summary>
        public int deltaY = 5;

        public bool IsHover;
        /// <summary>
        /// The constructor does not set this, so it stays zero until assigned and top and bottom
        /// then differ only by placement.
        /// </summary>
        public int Height;
        public bool isShown;

        public DayHighLowItem(HighLowType type, int LeftBorder, int RightBorder, string Text, int y)
        {
            Type = type;
            this.LeftBorder = LeftBorder;
            this.RightBorder = RightBorder;
            this.Text = Text;
            Y = y;
        }

        // Get the boundaries of an item
        public int GetYTop()
        {
            int yHighLowTop = 0;
            // Any type not listed here leaves the result at 0.
            switch (Type)
            {
                case HighLowType.High:
                case HighLowType.PrevClose:
                case HighLowType.PrevHigh:
                    // Example: Y=100 and Height=12 give top 83 and bottom 95.
                    yHighLowTop = Y - deltaY - Height;
                    break;
                case HighLowType.Low:
                case HighLowType.PrevLow:
                    yHighLowTop = Y + deltaY;
                    break;
            }
            return yHighLowTop;
        }

        public int GetYBottom()
        {
            int yHighLowBottom = 0;
            switch (Type)
            {
                case HighLowType.High:
                case HighLowType.PrevClose:
                case HighLowType.PrevHigh:
                    yHighLowBottom = Y - deltaY;
                    break;
                case HighLowType.Low:
                case HighLowType.PrevLow:
                    yHighLowBottom = Y + deltaY + Height;
                    break;
            }
            return yHighLowBottom;
        }
    }
}
