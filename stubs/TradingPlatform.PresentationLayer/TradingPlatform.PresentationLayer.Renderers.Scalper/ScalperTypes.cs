// Stand-in for the trading platform's API: the state that the scalper control shares with its columns: the side a
// value is drawn on, the price that a mouse order would go to (NaN: none) with the pen of its frame, and the price and
// side of the open position (NaN: none).
using System.Drawing;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Scalper
{
    public static class ScalperTypes
    {
        public enum ValueSide
        {
            Left,
            Right,
        }

        public class MouseOrderState
        {
            public double MouseOnPrice { get; set; } = double.NaN;
            public Pen NewOrderRectanglePen { get; set; } = Pens.Gray;
        }

        public class PositionState
        {
            public double PositionPrice { get; set; } = double.NaN;
            public Side PositionSide { get; set; }
        }
    }
}
