// Stand-in for the trading platform's API: a ladder column's calculation of a row: its kind and the brushes and bracket
// pen that its flags give (null: none).
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Scalper
{
    public class ScalperCalculationResult
    {
        public ScalperCalculationType Type { get; set; }
        public SolidBrush FontBrush { get; set; }
        public Brush CellBrush { get; set; }
        public Pen BracketPen { get; set; }
    }
}
