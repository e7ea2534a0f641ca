// Stand-in for the trading platform's API: a button of the floating toolbar over the selected drawing (its view), shown
// in the order of SortIndex; the chart's tools renderer (Renderer) places it and runs ProcessAction on a click.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public abstract class ToolButton
    {
        public const int Size = 24;

        public virtual int SortIndex => 0;

        protected virtual string TooltipKey => null;

        protected virtual string DefaultImage => null;

        protected virtual string DefaultText => null;

        public virtual bool IsVisible => true;

        public ToolView ToolView { get; set; }

        public ChartToolsRenderer Renderer { get; set; }

        public Rectangle Bounds { get; private set; }

        public abstract void ProcessAction();

        /// <summary>Draws the button (its image or its text) at the location; returns where it was drawn.</summary>
        public virtual Rectangle Draw(Graphics gr, Point location, bool isHovered)
        {
            this.Bounds = new Rectangle(location, new System.Drawing.Size(Size, Size));
            if (isHovered)
                gr.FillRectangle(Brushes.DimGray, this.Bounds);
            gr.DrawString(this.DefaultImage ?? this.DefaultText ?? string.Empty, SystemFonts.DefaultFont, Brushes.White, this.Bounds);
            return this.Bounds;
        }
    }
}
