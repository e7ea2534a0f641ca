/*
 * Holds one horizontal profile level: its screen rectangle, price, state and drawing tools.
 * Intersect tests the price against an inclusive range, and Dispose only drops the brush and pen
 * references.
 */
namespace TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.Chart.Utils
{
    using System;
    using System.Drawing;

    public class IntersectionInfo : IDisposable
    {
        public RectangleF Rectangle;

        public POCIntersectionState State;

        public double Price;

        public Brush Brush;

        public Pen Pen;

        public bool Intersect(double min, double max)
        {
            return this.Price >= min && this.Price <= max;
        }

        public void Dispose()
        {
            this.Brush = null;
            this.Pen = null;
        }
    }
}
