// Stand-in for the trading platform's API: the view of a rectangle drawing: its border (colour and style of its data)
// through its corners' screen places and, when its data is filled, its area in the fill colour.
using System.Drawing;
using System.Drawing.Drawing2D;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class RectangleToolView : ToolView
    {
        public RectangleToolView(DataCacheTool dataCacheTool)
            : base(dataCacheTool)
        {
        }

        public override bool AllowMove => true;

        public override bool IsHit(Point point, ChartWindow window) => this.IsSelectCheck(point.X, point.Y, window.ClientRectangle);

        public override void UpdateScreenPoints(ChartWindow window, ChartCashItemSeries series) => this.UpdateScreenPointsALL(window);

        public override void Draw(Graphics gr, ChartWindow window, ChartRendererDrawingAdvancedParams param)
        {
            if (this.screenPoints.Length < 2)
                return;
            var rectangle = this.ScreenBounds();
            if (this.dataCacheTool is FillableDataCacheTool fillable && fillable.fill)
            {
                using var brush = new SolidBrush(fillable.FillColor);
                gr.FillRectangle(brush, rectangle);
            }
            using var pen = new Pen(this.dataCacheTool.Color) { DashStyle = this.dataCacheTool.Style == LineStyle.Solid ? DashStyle.Solid : DashStyle.Dash };
            gr.DrawRectangle(pen, rectangle);
        }
    }
}
