using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.TPO
{
	internal class TPOLevelLine
	{
		public int From;

		public int To;

		public Pen Pen;

		public 쓢쓧 Style;

		public double Price;

		public bool Marked;

		public TPOLevelLine(double price, int from, int to, Pen pen, 쓢쓧 style, bool marked = false)
		{
			From = from;
			To = to;
			Pen = pen;
			Style = style;
			// Converting through decimal trims the value to about 15 significant digits; NaN,
			// infinity or out-of-range prices throw OverflowException.
			Price = (double)(decimal)price;
			Marked = marked;
		}
	}
}
